/*
 * Shows the texture that Translate.P returns for the key _name. GUIRefresh and language changes
 * re-run the lookup so the picture follows the current language. GetData returns the texture, not
 * the key.
 */
using UnityEngine;

[System.Serializable]
public class ImageTranslate_SGUI : SGUIBase
{
	/*Settings*/
	public string _name  = null;
	
	private Texture2D img;
	
	public override void GUIRefresh()
	{
		SetData(_name);
	}
	
	public override void SetData(object obj)
	{
		string str = (string) obj;
		
		
		img = Translate.P.Translate_Pic(str);
		renderer.material.mainTexture = img;
	}
	
	public override object GetData()
	{
		return img;
	}
	
	
	public override void OnChangeLanguage()
	{
		GUIRefresh();
	}
}
