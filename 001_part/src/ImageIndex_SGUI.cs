/*
 * Shows one texture from pics by index. An index of -1 hides the renderer, and indexes at or
 * beyond pics.Length are ignored.
 */
using UnityEngine;

[System.Serializable]
public class ImageIndex_SGUI : SGUIBase
{
	/*Components*/
	public Texture[] pics;
	
	/*Settings*/
	public int img_Index = 0;
	
	private Renderer render;
	
	public override void SetData(object obj)
	{
		// Convert.ToInt32 accepts any convertible value, including numeric strings.
		int i = System.Convert.ToInt32(obj);
		
		if (render == null)
		{
			render = renderer;
		}
		
		if (i == -1)
		{
			// Hiding leaves img_Index unchanged, so GetData still reports the last shown picture.
			render.enabled = false;
		}
		
		else if (i < pics.Length)
		{
			render.material.mainTexture = pics[i];
			
			// A null slot in pics hides the mesh instead of showing a blank texture.
			render.enabled = pics[i] != null;
			
			img_Index = i;
		}
	}
	
	public override object GetData()
	{
		return img_Index;
	}
}
