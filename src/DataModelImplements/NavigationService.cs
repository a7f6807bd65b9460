using System.Collections.Generic;
using System.Linq;

namespace DataModelImplements
{
    /// <summary>
    /// Tells the player, by a navigation text, that a soldier building has finished its training.
    /// The buildings seen training are kept in the person data, so a training that ends while
    /// the game is closed is told on the next visit.
    /// </summary>
    public class NavigationService : IEventTriggerable
    {
        public int IntervalSeconds
        {
            get { return 1; }
        }

        public List<CityEvent> GetEvents()
        {
            var training = G.city.GetProducingSoldiersBuildingIds();
            var seen = G.personDataService.GetCreatingSoldierBuildingsForNavi() ?? new List<long>();
            List<CityEvent> events = null;
            foreach (var id in seen.Where(id => !training.Contains(id)))
            {
                var building = G.city.GetBuilding((int)id);
                if (building == null)
                {
                    continue;
                }
                if (events == null)
                {
                    events = new List<CityEvent>();
                }
                events.Add(new NavigationEvent((int)id, building.Name));
            }
            var stillSeen = seen.Where(id => training.Contains(id)).ToList();
            if (events != null)
            {
                stillSeen.AddRange(events.Cast<NavigationEvent>().Select(e => (long)e.Id));
            }
            var next = training.Union(stillSeen).ToList();
            if (!next.OrderBy(x => x).SequenceEqual(seen.OrderBy(x => x)))
            {
                G.personDataService.SetCreatingSoldierBuildingsForNavi(next);
            }
            return events;
        }

        /// <summary>
        /// The text has been shown: the building is no longer waited for.
        /// </summary>
        public void Save(CityEvent cityEvent)
        {
            var navigation = cityEvent as NavigationEvent;
            if (navigation == null)
            {
                return;
            }
            var seen = G.personDataService.GetCreatingSoldierBuildingsForNavi() ?? new List<long>();
            if (seen.Remove(navigation.Id))
            {
                G.personDataService.SetCreatingSoldierBuildingsForNavi(seen);
            }
        }
    }
}
