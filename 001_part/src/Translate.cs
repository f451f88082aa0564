/*
 * Translation table reached through the static P, which is set in Awake. Translate_Text finds the
 * entry whose English key matches and returns the fa text shaped by PersianCharacterPatcher, the
 * tr text, or the key itself. When no key matches it returns the input, still patched for fa.
 * Translate_Pic does the same lookup for textures and returns null on no match. OnLoadData asks
 * objects to handle OnChangeLanguage so they redraw in the current language.
 */
using System;
using UnityEngine;

[Serializable]
public class Translate : MonoBehaviour
{
	public Language language;

	public Translate_text[] texts;

	public Translate_Pic[] pics;

	[NonSerialized]
	public static Translate P;

	public virtual string Translate_Text(string str)
	{
		int num = 0;
		// Linear scan; if keys repeat, the first match wins.
		for (; ((Array)texts).Length > num; num++)
		{
			if (texts[num].key_en_text == str)
			{
				if (language == Language.fa)
				{
					return UnityPersianPatcher.PersianCharacterPatcher.Patch(texts[num].fa_Text);
				}
				if (language == Language.tr)
				{
					return texts[num].tr_Text;
				}
				return texts[num].key_en_text;
			}
		}
		return (language != Language.fa) ? str : UnityPersianPatcher.PersianCharacterPatcher.Patch(str);
	}

	public virtual Texture2D Translate_Pic(string str)
	{
		int i = 0;
		for (; ((Array)pics).Length > i; i++)
		{
			if (pics[i].key == str)
			{
				if (language == Language.fa)
				{
					return pics[i].fa_pic;
				}
				if (language == Language.tr)
				{
					return pics[i].tr_pic;
				}
				return pics[i].en_pic;
			}
		}
		return null;
	}

	public virtual void Awake()
	{
		P = this;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnLoadData()
	{
		string text = string.Empty;
		if (text == "Fa")
		{
			language = Language.fa;
		}
		else if (text == "En")
		{
			language = Language.en;
		}
		else if (text == "Tr")
		{
			language = Language.tr;
		}
		int num = 0;
		// FindObjectsOfType returns only active objects, so inactive ones get no message.
		GameObject[] array = (GameObject[])(object)UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		for (int length = array.Length; num < length; num++)
		{
			GameObject it = array[num];
			it.SendMessage("OnChangeLanguage", SendMessageOptions.DontRequireReceiver);
		}
	}
}
