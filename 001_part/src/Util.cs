/*
 * Vector3LerpAngle lerps each Euler component the short way around the circle; 350 to 10 at 0.5
 * gives 360, which is the same as 0, not 180.
 */
using UnityEngine;

public static class Util
{
	public static Vector3 Vector3LerpAngle(Vector3 v1, Vector3 v2, float w)
	{
		return new Vector3
		{
			x = Mathf.LerpAngle(v1.x, v2.x, w),
			y = Mathf.LerpAngle(v1.y, v2.y, w),
			z = Mathf.LerpAngle(v1.z, v2.z, w)
		};
	}

	/// <summary>
	/// Copies the color, specular color, shininess, reflection color and cubemap from mat2 into
	/// mat1, leaving the main texture alone.
	/// </summary>
	public static void CopyMaterialProperityWithOutTexture(Material mat1, Material mat2)
	{
		mat1.SetColor("_Color", mat2.GetColor("_Color"));
		mat1.SetColor("_SpecColor", mat2.GetColor("_SpecColor"));
		mat1.SetFloat("_Shininess", mat2.GetFloat("_Shininess"));
		mat1.SetColor("_ReflectColor", mat2.GetColor("_ReflectColor"));
		mat1.SetTexture("_Cube", mat2.GetTexture("_Cube"));
	}
}
