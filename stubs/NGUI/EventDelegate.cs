// Stand-in for NGUI's EventDelegate: a callback list entry; one-shot entries leave the list once run.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();
	Callback mCallback;
	public bool oneShot;

	public EventDelegate(Callback call) { mCallback = call; }

	public bool Execute() { if (mCallback == null) return false; mCallback(); return true; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		EventDelegate d = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(d);
		return d;
	}

	public static void Set(List<EventDelegate> list, Callback callback) { list.Clear(); Add(list, callback); }

	public static bool Remove(List<EventDelegate> list, Callback callback) => list.RemoveAll(d => d.mCallback == callback) > 0;
}
