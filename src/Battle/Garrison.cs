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
