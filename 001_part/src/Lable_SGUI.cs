/*
 * A text label. text holds the key or the raw string, and GUIRefresh writes it to the TextMesh,
 * translated through Translate.P when useTranslate is on. GUIRefresh does nothing until GUIStart
 * has found a TextMesh. SetColor fetches the component itself, so it works earlier.
 * OnChangeLanguage re-renders the text in the new language.
 */
using UnityEngine;

[System.Serializable]
public class Lable_SGUI : SGUIBase
{
	//Objects
	public string text = null;
	
	//Componenets
	private TextMesh textMesh = null;
	
	//Settings
	public bool useTranslate = true;
	
	public override void SetTest(string s)
	{
		text = s;
	}
	
	public override void GUIStart()
	{
		if (textMesh == null)
		{
			textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
		}
	}
	
	public override void GUIRefresh()
	{
		if (textMesh != null)
		{
			if ((useTranslate))
			{
				textMesh.text = Translate.P.Translate_Text(text);
			}
			else
			{
				textMesh.text = text;
			}
		}
	}
	
	public override void SetData(object obj)
	{
		// The argument must be a string or null, otherwise the cast throws.
		SetTest((string) (obj));
		Refresh();
	}
	
	public override void SetColor(Color color)
	{
		if (textMesh == null)
		{
			textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
		}
		
		if (textMesh != null)
		{
			textMesh.color = color;
		}
	}
	
	
	public override object GetData()
	{
		return text;
	}
	
	public override void OnChangeLanguage()
	{
		GUIRefresh();
	}
}
