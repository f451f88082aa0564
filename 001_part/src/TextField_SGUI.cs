/*
 * Text input widget over a TextMesh. A touch that goes down and up on the field, or an
 * "OpenKeyboard" MSG, opens the device keyboard, and Update then copies the keyboard text into the
 * mesh each frame. When the keyboard is done rather than cancelled, the widget sends messageText
 * as MSG to resiverMessage and then drops the keyboard. The mesh's starting text, captured in
 * Start, acts as a placeholder and is cleared when the field is touched.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class TextField_SGUI : SGUIBase
{
	public GameObject resiverMessage;

	public string messageText;

	public TextMesh _textMesh;

	public int length;

	public TouchScreenKeyboardType type;

	private TouchScreenKeyboard keyboard;

	private string defText;

	private int lastIdTouch;

	private bool isSelected;

	public TextField_SGUI()
	{
		length = 10;
	}

	public override void Start()
	{
		// Overrides the base Start without calling it, so GUIStart, RefreshParent and Refresh do
		// not run here.
		defText = _textMesh.text;
	}

	public virtual void MSG(string str)
	{
		if (str == "OpenKeyboard")
		{
			OpenKeyboard();
		}
	}

	public virtual void Update()
	{
		if (!RuntimeServices.EqualityOperator(keyboard, null))
		{
			_textMesh.text = keyboard.text;
			// With length 10, an 11-character entry is kept and a 12-character one is cut to 11.
			if (keyboard.text.Length > length)
			{
				keyboard.text = keyboard.text.Substring(0, length + 1);
			}
			if (keyboard.done || keyboard.wasCanceled)
			{
				if (keyboard.done && (bool)resiverMessage)
				{
					resiverMessage.SendMessage("MSG", (object)messageText, SendMessageOptions.DontRequireReceiver);
				}
				keyboard = null;
			}
		}
	}

	public virtual void OpenKeyboard()
	{
		keyboard = TouchScreenKeyboard.Open(_textMesh.text, type);
	}

	public virtual void C_TouchDown(int i)
	{
		lastIdTouch = i;
		// The placeholder is blanked on touch down so the press shows at once.
		if (_textMesh.text == defText)
		{
			_textMesh.text = string.Empty;
		}
	}

	public virtual void C_TouchUp(int i)
	{
		// Every field under the same root is deselected first, then this one is marked selected
		// below.
		transform.root.BroadcastMessage("UnSelectedAllField", SendMessageOptions.DontRequireReceiver);
		// Only a release by the same touch id that pressed the field opens the keyboard.
		if (lastIdTouch == i)
		{
			lastIdTouch = -100;
			isSelected = true;
			OpenKeyboard();
			if (_textMesh.text == defText)
			{
				_textMesh.text = string.Empty;
			}
		}
	}

	public virtual void UnSelectedAllField()
	{
		isSelected = false;
	}

	public override void SetData(object obj)
	{
		TextMesh textMesh = _textMesh;
		if (!(obj is string))
		{
			// Non-string data is converted to a string through the Boo runtime before display.
			obj = RuntimeServices.Coerce(obj, typeof(string));
		}
		textMesh.text = (string)obj;
		this.Refresh();
	}

	public override object GetData()
	{
		return _textMesh.text;
	}
}
