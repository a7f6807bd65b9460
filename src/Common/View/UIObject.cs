using UnityEngine;

namespace Common.View
{
    /// <summary>
    /// A piece of UI that is shown, hidden and has its animation skipped by the screen that owns it.
    /// </summary>
    public class UIObject : MonoBehaviour
    {
        public virtual void Show()
        {
        }

        public virtual void Hide()
        {
        }

        public virtual void SkipAnimation()
        {
        }
    }
}
