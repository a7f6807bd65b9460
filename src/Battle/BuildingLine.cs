using BattleModel;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// The outline drawn on the ground under a battle building: scaled to the building, lit while
    /// the building is selected, paused with the battle.
    /// </summary>
    public class BuildingLine : MonoBehaviour
    {
        private GameObject cachedGameObject;

        private BattleBasicModel model;

        public bool IsSelected { get; private set; }

        public bool IsPaused { get; private set; }

        public GameObject CachedGameObject
        {
            get
            {
                if (cachedGameObject == null)
                {
                    cachedGameObject = gameObject;
                }
                return cachedGameObject;
            }
        }

        public void Initialize(BattleBasicModel battleModel, float scale)
        {
            model = battleModel;
            transform.localScale = new Vector3(scale, scale, scale);
            IsSelected = false;
            IsPaused = false;
        }

        public void ShowSelectEffect(bool show)
        {
            IsSelected = show && model != null;
        }

        public void PauseEffect()
        {
            IsPaused = true;
        }

        public void ResumeEffect()
        {
            IsPaused = false;
        }

        public void Finalize()
        {
            IsSelected = false;
            model = null;
        }
    }
}
