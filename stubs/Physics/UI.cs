// Stand-in for the Unity engine (not Unity's code): Canvas, UI.Text, UI.GraphicRaycaster and the EventSystems types.
// There is no UI layout, so the graphic raycaster never reports a hit.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public float planeDistance { get; set; } = 100f;
		public Camera worldCamera { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; }
	}

	public class GraphicRaycaster : Behaviour
	{
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		/// <summary>The first enabled EventSystem of the active objects.</summary>
		public static EventSystem current
		{
			get
			{
				foreach (EventSystem system in FindObjectsOfType<EventSystem>())
					if (system.enabled)
						return system;
				return null;
			}
		}
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }

		public Vector2 position { get; set; }
	}

	public struct RaycastResult { }
}
