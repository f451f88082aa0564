/*
 * Scrolls the renderer's main texture sideways at speed cycles per second, wrapping the x offset
 * into [0, 1) with Mathf.Repeat.
 */
using System;
using UnityEngine;

[Serializable]
public class Hashor : MonoBehaviour
{
	public float speed;

	[NonSerialized]
	private float t;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		t = Mathf.Repeat(t + Time.deltaTime * speed, 1f);
		Vector2 mainTextureOffset = base.renderer.material.mainTextureOffset;
		mainTextureOffset.x = t;
		base.renderer.material.mainTextureOffset = mainTextureOffset;
	}
}
