/*
 * Fades alpha toward the value given to SetData through two chained lerps, which gives an eased
 * start. A TextMesh keeps its colour and changes only alpha. Otherwise the renderer's TextColor or
 * _Color is set to white with that alpha, and the renderer is turned off below 0.01. GUIStart
 * replaces any inspector-assigned components with those on the same object.
 */
using UnityEngine;

[System.Serializable]
public class LerpAlpha_SGUI : SGUIBase
{
	//Componeets
	public Renderer _renderer = null;
	
	public TextMesh _textMesh = null;
	
	private float alphaTarget = 0;
	
	private float alphaTarget2 = 0;
	/// <summary>
	/// This is the displayed alpha. It is public so a starting value can be set, and it chases
	/// alphaTarget2, which in turn chases alphaTarget.
	/// </summary>
	public float alphaTarget3 ;
	
	//Settings
	public float speed = 1f;
	
	public override void GUIStart()
	{
		
		_renderer = (Renderer) GetComponent(typeof(Renderer));
		_textMesh = (TextMesh) GetComponent(typeof(TextMesh));
	}
	
	// Update is called once per frame
	public override void Update()
	{
		
		// At speed 1 and 60 fps each stage closes about 8% of its gap per frame.
		alphaTarget2 = Mathf.Lerp(alphaTarget2, alphaTarget, Time.deltaTime * 5 * speed);
		alphaTarget3 = Mathf.Lerp(alphaTarget3, alphaTarget2, Time.deltaTime * 5 * speed);
		if (_textMesh)
		{
			float alpha = alphaTarget3;
			Color color = _textMesh.color;
			float r = alpha;
			color.a = r;
			Color color2 = color;
			_textMesh.color = color2;
		}
		
		else if (_renderer)
		{
			if (_renderer.material.HasProperty("TextColor"))
			{
				_renderer.material.SetColor("TextColor", new Color(1, 1, 1, alphaTarget3));
			}
			else if (_renderer.material.HasProperty("_Color"))
			{
				_renderer.material.SetColor("_Color", new Color(1, 1, 1, alphaTarget3));
			}
			// Near-invisible meshes are disabled so they are not drawn.
			_renderer.enabled = (0.01f < alphaTarget3);
		}
	}
	
	public override void SetData(object obj)
	{
		alphaTarget = System.Convert.ToSingle(obj);
	}
	
	public override object GetData()
	{
		// This always returns 0, not the current alpha.
		return 0;
	}
}
