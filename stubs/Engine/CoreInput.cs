// Stand-in for the Unity engine (not Unity's code): input fed by the host. One finger (id 0) whose phase is
// Began, Moved, Stationary or Ended per frame; the mouse is simulated from that finger as on a touch device;
// keys pressed by the host are down during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		Backspace = 8,
		Escape = 27
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public TouchPhase phase { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
	}

	public static class Input
	{
		enum Event { Down, Move, Up }

		static readonly Queue<(Event kind, Vector2 position)> events = new Queue<(Event, Vector2)>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static Touch finger;
		static bool touching;

		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount => touching ? 1 : 0;
		public static Touch[] touches => touching ? new[] { finger } : new Touch[0];
		public static Vector3 mousePosition => finger.position;

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && touching && finger.phase != TouchPhase.Ended;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && touching && finger.phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && touching && finger.phase == TouchPhase.Ended;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		static void Add(Event kind, Vector2 position)
		{
			events.Enqueue((kind, position));
		}

		internal static void TouchDown(Vector2 position) { Add(Event.Down, position); }
		internal static void TouchMove(Vector2 position) { Add(Event.Move, position); }
		internal static void TouchUp() { Add(Event.Up, default(Vector2)); }

		internal static void PressKey(KeyCode key)
		{
			pressed.Add(key);
		}

		// Applies the queued host input: a touch down or up takes a frame of its own, moves in a row merge.
		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
			if (touching && finger.phase == TouchPhase.Ended)
				touching = false;
			else if (touching)
			{
				finger.phase = TouchPhase.Stationary;
				finger.deltaPosition = Vector2.zero;
			}
			bool changed = false;
			while (events.Count > 0)
			{
				(Event kind, Vector2 position) = events.Peek();
				bool held = touching && finger.phase != TouchPhase.Ended;
				bool applies = kind == Event.Down ? !held : held;
				if (applies && changed && !(kind == Event.Move && finger.phase == TouchPhase.Moved))
					break;
				events.Dequeue();
				if (!applies)
					continue;
				changed = true;
				if (kind == Event.Down)
				{
					finger = new Touch { fingerId = 0, phase = TouchPhase.Began, position = position };
					touching = true;
				}
				else if (kind == Event.Up)
					finger.phase = TouchPhase.Ended;
				else
				{
					finger.deltaPosition = new Vector2(finger.deltaPosition.x + position.x - finger.position.x, finger.deltaPosition.y + position.y - finger.position.y);
					finger.position = position;
					finger.phase = TouchPhase.Moved;
				}
			}
		}

		internal static void Reset()
		{
			events.Clear();
			pressed.Clear();
			down.Clear();
			finger = default(Touch);
			touching = false;
			multiTouchEnabled = true;
		}
	}
}
