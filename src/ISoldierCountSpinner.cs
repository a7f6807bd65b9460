/*
 * A spinner that can be shown, with an optional callback defaulting to null.
 */
using System;

public interface ISoldierCountSpinner : ISpinner
{
	void Show(Action callback = null);
}
