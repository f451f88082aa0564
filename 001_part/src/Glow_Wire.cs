/*
 * Flashes a wire glow: ShowEffect sets the tint alpha to 0.8 when color wires are on, and Update
 * fades it toward zero and hides the renderer once alpha falls to 0.01 or below.
 */
using System;
using UnityEngine;

[Serializable]
public class Glow_Wire : MonoBehaviour
{
	public Renderer render;

	[NonSerialized]
	private float a;

	[NonSerialized]
	private Color fColor;

	public virtual void Start()
	{
		fColor = render.material.GetColor("_TintColor");
	}

	public virtual void Update()
	{
		// The fade is scaled by frame time; at 60 fps each frame keeps about 90% of the alpha,
		// since 1 - 6/60 = 0.9.
		a = Mathf.Lerp(a, 0f, Time.deltaTime * 6f);
		render.material.SetColor("_TintColor", new Color(fColor.r, fColor.g, fColor.b, a));
		render.enabled = a > 0.01f;
	}

	public virtual void ShowEffect()
	{
		if (mainManager.P.isColorWire)
		{
			a = 0.8f;
		}
	}
}
