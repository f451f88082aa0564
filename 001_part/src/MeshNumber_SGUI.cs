/*
 * Shows a number by swapping in mesh[i] and textures[i]. Both arrays are read at the same index
 * and must cover it.
 */
using UnityEngine;

[System.Serializable]
public class MeshNumber_SGUI : SGUIBase
{
	
	
	//Settings
	public int number = -1;
	public Mesh[] mesh;
	public Texture[] textures;
	
	public MeshFilter meshFilter;
	
	public override void GUIStart()
	{
		
	}
	
	public override void GUIRefresh()
	{
	}
	
	public override void SetData(object obj)
	{
		// This is an unboxing cast, so only a boxed int works. Long, float or string arguments
		// throw.
		int i = (int) obj;
		number = i;
		
		// meshFilter must be assigned.
		meshFilter.mesh = mesh[i];
		meshFilter.renderer.material.mainTexture = textures[i];
		
		Refresh();
	}
	
	public override object GetData()
	{
		return number;
	}
}
