/*
 * Tints this object's renderer through SetColor, finding the Renderer lazily so it works before
 * GUIStart.
 */
using UnityEngine;

[System.Serializable]
public class MeshColor_SGUI : SGUIBase
{
	Renderer meshRenderer;
	
	Color color;
	
	public override void GUIStart()
	{
		if (meshRenderer == null)
		{
			meshRenderer = GetComponent(typeof(Renderer)) as Renderer;
		}
	}
	
	public override void GUIRefresh()
	{
	}
	
	public override void SetColor(Color color)
	{
		if (meshRenderer == null)
		{
			meshRenderer = GetComponent(typeof(Renderer)) as Renderer;
		}
		
		if (meshRenderer != null)
		{
			// Unity's material property creates a per-renderer material instance, so other objects
			// sharing the material are not tinted.
			meshRenderer.material.color = color;
		}
	}
}
