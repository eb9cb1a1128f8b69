/*
 * Base of the analytics adapters that AnalyticsManager forwards to. Init is run by the manager.
 */
using System.Collections.Generic;

public abstract class IAnalyticsAdapter {

	public abstract void Init();

	public abstract void TrackEvent(eEvent e, bool timed = false);

	public abstract void TrackEvent(eEvent e, Dictionary<string, string> par, bool timed = false);
}
