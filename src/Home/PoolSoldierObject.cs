using System.Collections.Generic;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// The building where the trained soldiers stay: one soldier figure stands on it for every kind of soldier
    /// the city holds.
    /// </summary>
    public class PoolSoldierObject : BuildingObject
    {
        private const float FigureSpacing = 4f;

        private readonly Dictionary<int, GameObject> figures = new Dictionary<int, GameObject>();
        private bool isFigureShown;

        public override void Update()
        {
            base.Update();
            // The building's data comes after the object is made; the figures go up once it is there.
            if (!isFigureShown && BuildData != null)
            {
                isFigureShown = true;
                UpdateSoldier();
            }
        }

        /// <summary>Puts up the figures of the kinds of soldier now held and takes down the others.</summary>
        public void UpdateSoldier()
        {
            if (BuildData == null)
            {
                return;
            }
            var counts = Model.Instance.D.City.GetSoldierCounts();
            foreach (int typeId in new List<int>(figures.Keys))
            {
                int count;
                if (!counts.TryGetValue(typeId, out count) || count <= 0)
                {
                    Destroy(figures[typeId]);
                    figures.Remove(typeId);
                }
            }
            foreach (var pair in counts)
            {
                if (pair.Value > 0 && !figures.ContainsKey(pair.Key))
                {
                    var figure = new GameObject("Soldier_" + pair.Key);
                    figure.transform.parent = CachedTransform;
                    figures.Add(pair.Key, figure);
                }
            }
            int index = 0;
            foreach (var figure in figures.Values)
            {
                figure.transform.localPosition = new Vector3(FigureSpacing * (index % 4 + 0.5f), 0f, FigureSpacing * (index / 4 + 0.5f));
                index++;
            }
        }
    }
}
