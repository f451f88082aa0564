/*
 * A circular fill driven by val. Update eases valS toward val, or snaps it when isLerp is false,
 * and calls GUIRefresh only when valS changed since the last frame (tracked in valc). GUIRefresh
 * slides the texture: valS 1 gives an x offset of -0.5, 0.5 gives 0, and 0 gives 0.5.
 */
using UnityEngine;

[System.Serializable]
public class CircleClip_SGUI : SGUIBase
{
	public float val = 1f;
	public float valS = 1f;
	private float valc = 1f;
	
	public bool isLerp = true;
	
	public override void SetTest(string s)
	{
	}
	
	public override void GUIStart()
	{
	}
	
	// Update is called once per frame
	public override void Update()
	{
		if (isLerp)
		{
			valS = Mathf.Lerp(valS, val, Time.deltaTime * 3f);
		}
		else
		{
			valS = val;
		}
		if (valS != valc)
		{
			GUIRefresh();
		}
		valc = valS;
	}
	
	public override void GUIRefresh()
	{
		Renderer renderer = base.renderer;
		if (renderer != null)
		{
			renderer.material.mainTextureOffset = new Vector2(Mathf.Lerp(-0.5f, 0.5f, 1 - valS), 1);
		}
	}
	
	public override void SetData(object obj)
	{
		// This is an unboxing cast, so the argument must be a boxed float. A boxed int throws
		// InvalidCastException.
		float objx = (float) obj;
		
		
		val = objx;
		
		Refresh();
	}
	
	public override object GetData()
	{
		return val;
	}
}
