// Stand-in for the engine's input: touches, keys, the accelerometer and the on-screen keyboard,
// all fed by the host (Host.TouchDown, Host.PressKey, Host.Type, Input.acceleration).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Has only these five keys, numbered 0 to 4; Unity's KeyCode has many more and numbers Return
	/// 13, Escape 27 and Space 32.
	/// </summary>
	public enum KeyCode
	{
		None,
		Escape,
		Menu,
		Return,
		Space
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;

		public Vector2 position;

		public TouchPhase phase;
	}

	public static class Input
	{
		private static readonly List<Touch> touches = new List<Touch>();
		private static readonly List<Touch> fed = new List<Touch>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

		public static Vector3 acceleration;

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static Vector3 mousePosition
		{
			get { return touches.Count > 0 ? (Vector3)touches[0].position : Vector3.zero; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return frameKeys.Contains(key);
		}

		internal static void Feed(int finger, Vector2 position, TouchPhase phase)
		{
			fed.Add(new Touch { fingerId = finger, position = position, phase = phase });
		}

		// Held touches stay Stationary; the host's new touches and moves take their place.
		internal static void BeginFrame()
		{
			frameKeys = new HashSet<KeyCode>(keysDown);
			keysDown.Clear();
			foreach (Touch t in fed)
			{
				int i = touches.FindIndex(h => h.fingerId == t.fingerId);
				if (i < 0)
				{
					touches.Add(t);
				}
				else
				{
					touches[i] = t;
				}
			}
			fed.Clear();
		}

		internal static void EndFrame()
		{
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.phase = TouchPhase.Stationary;
				touches[i] = t;
			}
			frameKeys.Clear();
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress
	}

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard current;

		public string text;

		public bool done;

		public bool wasCanceled;

		/// <summary>
		/// Only stores the keyboard as current; Unity's Open shows the device keyboard.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
		{
			current = new TouchScreenKeyboard { text = text };
			return current;
		}
	}
}
