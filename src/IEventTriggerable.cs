/*
 * Supplies an interval in seconds, the city events, and saving one event.
 */
using System.Collections.Generic;

using Sisters;

public interface IEventTriggerable
{
	int IntervalSeconds { get; }

	List<CityEvent> GetEvents();

	void Save(CityEvent cityEvent);
}
