/*
 * A static table from event names to multicast delegates: Subscribe chains handlers, Unsubscribe
 * removes one, SetEvent calls every handler with one argument, and Clear drops all names.
 */
using System.Collections.Generic;

public class EventManager
{
	public delegate void dfnObj(object arg);

	static Dictionary<string, dfnObj> events = new Dictionary<string, dfnObj>();

	public static void Subscribe(string name, dfnObj handler)
	{
		dfnObj current;
		events.TryGetValue(name, out current);
		events[name] = current + handler;
	}

	public static void Unsubscribe(string name, dfnObj handler)
	{
		dfnObj current;
		if (events.TryGetValue(name, out current))
		{
			events[name] = current - handler;
		}
	}

	public static void SetEvent(string name, object arg)
	{
		dfnObj current;
		// Removing a name's last handler leaves a null entry, which this check skips.
		if (events.TryGetValue(name, out current) && current != null)
		{
			current(arg);
		}
	}

	public static void Clear()
	{
		events.Clear();
	}
}
