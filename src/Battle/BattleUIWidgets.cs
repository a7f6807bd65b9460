/*
 * Base battle UI behaviour that keeps the display object passed to Initialize for its subclasses.
 */
namespace Battle
{
    using UnityEngine;

    public class BattleUIWidgets : MonoBehaviour
    {
        protected DisplayObject displayModel;

        public virtual void Initialize(DisplayObject aDisplayObject)
        {
            this.displayModel = aDisplayObject;
        }
    }
}
