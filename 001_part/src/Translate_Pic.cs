/*
 * One keyed image entry holding the texture for each of the three languages.
 */
using System;
using UnityEngine;

[Serializable]
public class Translate_Pic
{
	public string key;

	public Texture2D en_pic;

	public Texture2D fa_pic;

	public Texture2D tr_pic;
}
