/*
 * Serializable enum listing the three language codes: fa, en and tr.
 */
using System;

[Serializable]
public enum Language
{
	fa,
	en,
	tr
}
