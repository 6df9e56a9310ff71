using UnityEngine;

/// <summary>
/// A small location put on the sea by an event step (NewGlobalMap adds it to the loaded object):
/// the ships in it (ReqToKill; network copies may hide them) must be beaten; then the event moves
/// on. ANY_MICRO_EVENT holds while any such location still has a ship to beat.
/// </summary>
public class MicroEvent : MonoBehaviour
{
	public static bool ANY_MICRO_EVENT;
	public NewEvent MyEvent;
	public int MyCMDindex;
	public Ship[] ReqToKill = new Ship[0];
	bool done;
	static int frame = -1;

	void Start()
	{
		ReqToKill = GetComponentsInChildren<Ship>(true);
	}

	void Update()
	{
		if (frame != Time.frameCount)
		{
			frame = Time.frameCount;
			ANY_MICRO_EVENT = false;
		}
		if (done || ReqToKill.Length == 0)
			return;
		bool left = false;
		foreach (Ship s in ReqToKill)
			if (s != null && !s.DEFEATED)
				left = true;
		if (left)
		{
			ANY_MICRO_EVENT = true;
			return;
		}
		done = true;
		if (MyEvent != null)
		{
			MyEvent.Answer_FORVARD = true;
			Events.Singletone.NEW_DisablingEnablingEventsPoint(MyEvent, true);
		}
	}

	void OnDestroy()
	{
		ANY_MICRO_EVENT = false;
	}
}
