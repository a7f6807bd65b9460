using System.Collections.Generic;

namespace Battle
{
    /// <summary>
    /// The view of a side's castle. It stands complete from the start, so its AI runs from the
    /// start.
    /// </summary>
    public class Garrison : MilitaryCenter
    {
        private static readonly Dictionary<int, Garrison> garrisons = new Dictionary<int, Garrison>();

        /// <summary>Forgets the castles of the battle before.</summary>
        public static void Initialize()
        {
            garrisons.Clear();
        }

        protected override void Start()
        {
            base.Start();
            garrisons[ModelAdaptor.GroupId] = this;
            if (aiPrefab != null)
            {
                aiPrefab.SetActive(true);
            }
        }

        /// <summary>A tap on the player's complete castle opens the menu that sends its heroes out.</summary>
        public override void OnSimpleTap()
        {
            base.OnSimpleTap();
            if (BuildingModel.Status == BattleModel.BattleBuildingModel.BuildingStatus.Completion)
            {
                Battle.UI.SpawnHeroRingMenu.Open(Thumb as Battle.UI.BattleBuildingThumb, BuildingModel);
            }
        }

        protected override void OnDestroy()
        {
            Garrison garrison;
            if (ModelAdaptor != null && garrisons.TryGetValue(ModelAdaptor.GroupId, out garrison) && garrison == this)
            {
                garrisons.Remove(ModelAdaptor.GroupId);
            }
            base.OnDestroy();
        }
    }
}
