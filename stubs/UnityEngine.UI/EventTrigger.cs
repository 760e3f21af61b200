// Stand-in for UnityEngine.EventSystems' EventTrigger and event data (Unity engine is not available here).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerEnter,
		PointerExit
	}

	public class BaseEventData
	{
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerEnter;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		/// <summary>
		/// Host call standing in for the event system: invokes every entry registered for this event type.
		/// </summary>
		public void Fire(EventTriggerType type)
		{
			BaseEventData eventData = new BaseEventData();
			foreach (Entry entry in triggers.ToArray())
			{
				if (entry.eventID == type)
					entry.callback.Invoke(eventData);
			}
		}
	}
}
