// Stand-in for UnityEngine.Input (and Touch, TouchPhase, KeyCode): the host or a test sets
// touches, keys, mouse buttons and position and joystick names; they take effect at the start
// of the next frame. Down/Up come from the change between two frames. A touch that began or
// moved is stationary in the frames after; an ended or cancelled touch is gone the frame after.
// As on a phone (Unity's Input.simulateMouseWithTouches), finger 0 set by BeginTouch/MoveTouch/
// EndTouch is also the mouse: its position and button 0.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
		static readonly List<Touch> pendingTouches = new List<Touch>();
		static Touch[] touches = new Touch[0];
		static bool touchesSet;
		static Vector3 pendingMouse;
		static string[] joystickNames = new string[0];

		public static Vector3 mousePosition { get; private set; }

		internal static void Reset()
		{
			pendingKeys.Clear();
			keys = new HashSet<KeyCode>();
			previousKeys = new HashSet<KeyCode>();
			pendingTouches.Clear();
			touches = new Touch[0];
			touchesSet = false;
			pendingMouse = mousePosition = Vector3.zero;
			joystickNames = new string[0];
		}

		/// <summary>Called by World at the start of each frame: what was set becomes the frame's input.</summary>
		internal static void NextFrame()
		{
			previousKeys = keys;
			keys = new HashSet<KeyCode>(pendingKeys);
			mousePosition = pendingMouse;
			touches = touchesSet ? pendingTouches.ToArray() : Continued(touches);
			touchesSet = false;
			pendingTouches.Clear();
			pendingTouches.AddRange(Continued(touches));
		}

		static Touch[] Continued(Touch[] from)
		{
			return from.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray();
		}

		// What the host or a test sets, for the next frames.

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) pendingKeys.Add(key); else pendingKeys.Remove(key);
		}

		public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

		public static void SetMousePosition(Vector3 position) { pendingMouse = position; }

		public static void SetJoystickNames(params string[] names) { joystickNames = (string[])names.Clone(); }

		/// <summary>Replaces all touches of the next frame.</summary>
		public static void SetTouches(params Touch[] newTouches)
		{
			pendingTouches.Clear();
			pendingTouches.AddRange(newTouches);
			touchesSet = true;
		}

		public static void BeginTouch(int fingerId, Vector2 position)
		{
			PutTouch(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began });
		}

		public static void MoveTouch(int fingerId, Vector2 position)
		{
			Touch old = pendingTouches.FirstOrDefault(t => t.fingerId == fingerId);
			PutTouch(new Touch { fingerId = fingerId, position = position, deltaPosition = position - old.position, phase = TouchPhase.Moved });
		}

		public static void EndTouch(int fingerId)
		{
			Touch old = pendingTouches.FirstOrDefault(t => t.fingerId == fingerId);
			PutTouch(new Touch { fingerId = fingerId, position = old.position, phase = TouchPhase.Ended });
		}

		static void PutTouch(Touch touch)
		{
			int i = pendingTouches.FindIndex(t => t.fingerId == touch.fingerId);
			if (i >= 0) pendingTouches[i] = touch; else pendingTouches.Add(touch);
			touchesSet = true;
			if (touch.fingerId != 0) return;
			pendingMouse = touch.position;
			SetMouseButton(0, touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled);
		}

		// Unity's API.

		public static int touchCount { get { return touches.Length; } }

		/// <summary>deltaTime is the time since the last frame, as the touches change once a frame here.</summary>
		public static Touch GetTouch(int index)
		{
			Touch t = touches[index];
			t.deltaTime = Time.unscaledDeltaTime;
			return t;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !previousKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && previousKeys.Contains(key); }

		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
		JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
		JoystickButton18, JoystickButton19
	}
}
