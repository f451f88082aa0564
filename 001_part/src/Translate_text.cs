/*
 * One entry keyed by its English text, holding the fa and tr translations.
 */
using System;

[Serializable]
public class Translate_text
{
	public string key_en_text;

	public string fa_Text;

	public string tr_Text;
}
