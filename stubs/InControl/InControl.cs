// Stand-in for the InControl gamepad library (namespace InControl), with the studio's own
// InputControl.SDL_SetToWasPressed(). The host or a test sets control values on
// InputManager.ActiveDevice between frames (InputControl.SetValue, or GetControl by
// InputControlType); a value set now holds from the next frame on, and
// WasPressed/WasReleased/HasChanged compare a frame with the one before. A gamepad that connects
// is a UnityInputDevice with the profile of its joystick name (UnityInputDeviceProfile.ForJoystick).
using System;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		static InputDevice activeDevice = new InputDevice();

		/// <summary>The device the game reads; a device with no input until the host sets one.</summary>
		public static InputDevice ActiveDevice
		{
			get { return activeDevice; }
			set { activeDevice = value ?? new InputDevice(); }
		}
	}

	/// <summary>One button or axis. A button reads 0 or 1, an axis -1..1; any non-zero value counts as pressed.</summary>
	public class InputControl
	{
		readonly Func<int, float> source;
		float value;
		float prior;
		int setFrame = int.MinValue;
		int forcedFrame = int.MinValue;

		public InputControl() { }

		internal InputControl(Func<int, float> source)
		{
			this.source = source;
		}

		/// <summary>Sets the control's value from the next frame on.</summary>
		public void SetValue(float newValue)
		{
			if (source != null) throw new InvalidOperationException("A combined control follows the controls it is made of.");
			if (Time.frameCount != setFrame)
			{
				prior = value;
				setFrame = Time.frameCount;
			}
			value = newValue;
		}

		internal float ValueAt(int frame)
		{
			if (source != null) return source(frame);
			return frame > setFrame ? value : prior;
		}

		bool forced { get { return forcedFrame == Time.frameCount; } }

		bool StateAt(int frame) { return ValueAt(frame) != 0f; }

		public float Value { get { return ValueAt(Time.frameCount); } }

		public bool IsPressed { get { return forced || StateAt(Time.frameCount); } }

		public bool WasPressed { get { return forced || StateAt(Time.frameCount) && !StateAt(Time.frameCount - 1); } }

		public bool WasReleased { get { return !forced && !StateAt(Time.frameCount) && StateAt(Time.frameCount - 1); } }

		public bool HasChanged { get { return forced || ValueAt(Time.frameCount) != ValueAt(Time.frameCount - 1); } }

		/// <summary>The studio's addition: for the current frame the control reads as just pressed.</summary>
		public void SDL_SetToWasPressed()
		{
			forcedFrame = Time.frameCount;
		}

		public static implicit operator float(InputControl control)
		{
			return control.Value;
		}
	}

	/// <summary>Two axes read together (a stick or the d-pad).</summary>
	public class TwoAxisInputControl
	{
		public InputControl X { get; private set; }
		public InputControl Y { get; private set; }

		internal TwoAxisInputControl(InputControl x, InputControl y)
		{
			X = x;
			Y = y;
		}

		public bool IsPressed { get { return X.IsPressed || Y.IsPressed; } }

		public bool HasChanged { get { return X.HasChanged || Y.HasChanged; } }

		public Vector2 Vector { get { return new Vector2(X.Value, Y.Value); } }
	}

	public class InputDevice
	{
		public InputControl Action1 { get; } = new InputControl();
		public InputControl Action2 { get; } = new InputControl();
		public InputControl Action3 { get; } = new InputControl();
		public InputControl Action4 { get; } = new InputControl();
		public InputControl DPadUp { get; } = new InputControl();
		public InputControl DPadDown { get; } = new InputControl();
		public InputControl DPadLeft { get; } = new InputControl();
		public InputControl DPadRight { get; } = new InputControl();
		public InputControl LeftBumper { get; } = new InputControl();
		public InputControl RightBumper { get; } = new InputControl();
		public InputControl LeftTrigger { get; } = new InputControl();
		public InputControl RightTrigger { get; } = new InputControl();
		public InputControl LeftStickX { get; } = new InputControl();
		public InputControl LeftStickY { get; } = new InputControl();
		/// <summary>The start/menu button.</summary>
		public InputControl Command { get; } = new InputControl();

		/// <summary>The strongest of all buttons.</summary>
		public InputControl AnyButton { get; }
		/// <summary>The d-pad as two axes (right and up positive).</summary>
		public TwoAxisInputControl DPad { get; }
		/// <summary>The d-pad while it is held, else the left stick.</summary>
		public TwoAxisInputControl Direction { get; }

		public InputDevice()
		{
			InputControl[] buttons = { Action1, Action2, Action3, Action4, DPadUp, DPadDown, DPadLeft, DPadRight,
				LeftBumper, RightBumper, LeftTrigger, RightTrigger, Command };
			AnyButton = new InputControl(f => buttons.Max(b => Mathf.Abs(b.ValueAt(f))));
			var dpadX = new InputControl(f => DPadRight.ValueAt(f) - DPadLeft.ValueAt(f));
			var dpadY = new InputControl(f => DPadUp.ValueAt(f) - DPadDown.ValueAt(f));
			DPad = new TwoAxisInputControl(dpadX, dpadY);
			Func<int, bool> dpadHeld = f => dpadX.ValueAt(f) != 0f || dpadY.ValueAt(f) != 0f;
			Direction = new TwoAxisInputControl(
				new InputControl(f => dpadHeld(f) ? dpadX.ValueAt(f) : LeftStickX.ValueAt(f)),
				new InputControl(f => dpadHeld(f) ? dpadY.ValueAt(f) : LeftStickY.ValueAt(f)));
		}

		public bool MenuWasPressed { get { return Command.WasPressed; } }

		public InputControl GetControl(InputControlType type)
		{
			switch (type)
			{
				case InputControlType.Action1: return Action1;
				case InputControlType.Action2: return Action2;
				case InputControlType.Action3: return Action3;
				case InputControlType.Action4: return Action4;
				case InputControlType.DPadUp: return DPadUp;
				case InputControlType.DPadDown: return DPadDown;
				case InputControlType.DPadLeft: return DPadLeft;
				case InputControlType.DPadRight: return DPadRight;
				case InputControlType.LeftBumper: return LeftBumper;
				case InputControlType.RightBumper: return RightBumper;
				case InputControlType.LeftTrigger: return LeftTrigger;
				case InputControlType.RightTrigger: return RightTrigger;
				case InputControlType.LeftStickX: return LeftStickX;
				case InputControlType.LeftStickY: return LeftStickY;
				case InputControlType.Command: return Command;
				default: throw new ArgumentOutOfRangeException(nameof(type));
			}
		}
	}

	/// <summary>The controls a device has, by InControl's names.</summary>
	public enum InputControlType
	{
		Action1, Action2, Action3, Action4,
		DPadUp, DPadDown, DPadLeft, DPadRight,
		LeftBumper, RightBumper, LeftTrigger, RightTrigger,
		LeftStickX, LeftStickY,
		Command
	}

	/// <summary>A device read through Unity's joystick input, described by its profile.</summary>
	public class UnityInputDevice : InputDevice
	{
		public UnityInputDeviceProfile Profile { get; private set; }

		public UnityInputDevice(UnityInputDeviceProfile profile)
		{
			Profile = profile;
		}
	}

	/// <summary>How a kind of gamepad is read: its name and the handles (labels) of its buttons.</summary>
	public class UnityInputDeviceProfile
	{
		public string Name { get; set; } = "";
		public InputControlMapping[] ButtonMappings { get; set; } = new InputControlMapping[0];

		/// <summary>
		/// The profile for a joystick name: named after it, with the handles of its A, B, X, Y
		/// buttons in that order (Cross, Circle, Square, Triangle on a PlayStation pad).
		/// </summary>
		public static UnityInputDeviceProfile ForJoystick(string joystickName)
		{
			string[] handles = joystickName.ToLower().Contains("playstation")
				? new[] { "Cross", "Circle", "Square", "Triangle" } : new[] { "A", "B", "X", "Y" };
			return new UnityInputDeviceProfile
			{
				Name = joystickName,
				ButtonMappings = handles.Select(h => new InputControlMapping { Handle = h }).ToArray()
			};
		}
	}

	public class InputControlMapping
	{
		public string Handle { get; set; } = "";
	}
}
