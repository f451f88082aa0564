/*
 * A touch-driven 3D button. C_TouchDown records which touch pressed it and sends MSG_DOWN. Only a
 * C_TouchUp carrying that same touch id sends MSG to both receivers and BTN_INDEX, with this
 * button's index, to the parent. Update animates from the shared isDown flag: it grows meshBTN
 * toward firstScale times expand while the button is held and eases it back after release. When
 * withRotateEffect is set, Update also wobbles the object by rotateWeight, which RotateEffect
 * ramps up and down after each release. GUIStart must run before the first Update so that
 * firstScale holds the mesh's real scale rather than zero.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class BTN : SGUIBase
{
	
	
	/*Objects*/
	public GameObject resiverMessage;
	public string messageText = null;
	
	public GameObject resiverMessage2;
	public string messageText2 = null;
	
	public GameObject resiverMessageIndex;
	
	/*Components*/
	public Transform meshBTN;
	
	private Vector3 firstScale;
	
	public bool withRotateEffect = false;
	public float expand = 1.2f;
	
	private bool isDown = false;
	private float rotateWeight = 0;
	
	public Texture2D downTexture;
	public Texture2D upTexture;
	
	public Texture2D visableTexture;
	
	public bool soundOn = true;
	
	/// <summary>
	/// The value -100 means no touch currently owns the button. C_TouchUp and OnTouchUp act only
	/// for the id stored here.
	/// </summary>
	private int lastIdTouch = -100;
	
	/*Functions*/
	public override void GUIStart()
	{
		lastIdTouch = -100;
		
		if (meshBTN)
		{
			firstScale = meshBTN.transform.localScale;
		}
		
		if (upTexture && meshBTN)
		{
			meshBTN.renderer.material.mainTexture = upTexture;
		}
	}

	// Update is called once per frame
	public override void Update()
	{
		
		if (withRotateEffect)
		{
			// The wobble is a sine at 9 rad/s with a 19 degree swing, scaled by rotateWeight. It
			// sets the absolute angles, so x and y are forced to 0 on every frame while the effect
			// is enabled.
			transform.eulerAngles = new Vector3(0, 0, (Mathf.Sin(Time.time * 9f) * 19f) * rotateWeight);
		}
		
		if (meshBTN)
		{
			if ((isDown))
			{
				// Pressing grows the mesh quickly and releasing eases it back slowly. At 60 fps
				// the mesh closes about 37% of the gap per frame while held and about 10% after
				// release.
				meshBTN.localScale = Vector3.Lerp(meshBTN.localScale, firstScale * expand, Time.deltaTime * 22f);
			}
			else if (!(isDown))
			{
				meshBTN.localScale = Vector3.Lerp(meshBTN.localScale, firstScale, Time.deltaTime * 6f);
			}
		}
	}
	
	public virtual void C_TouchDown(int i)
	{
		lastIdTouch = i;
		isDown = true;
		
		if (downTexture && meshBTN)
		{
			meshBTN.renderer.material.mainTexture = downTexture;
		}
		
		if (resiverMessage)
		{
			resiverMessage.SendMessage("MSG_DOWN", messageText, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void C_TouchUp(int i)
	{
		// A different finger lifting off is ignored, so only the touch that pressed the button can
		// fire it.
		if (lastIdTouch == i)
		{
			if (upTexture && meshBTN)
			{
				meshBTN.renderer.material.mainTexture = upTexture;
			}
			
			if (resiverMessage)
			{
				resiverMessage.SendMessage("MSG", messageText, SendMessageOptions.DontRequireReceiver);
			}
			
			if (resiverMessage2)
			{
				resiverMessage2.SendMessage("MSG", messageText2, SendMessageOptions.DontRequireReceiver);
			}
			
			// The button needs a parent transform, and that parent receives the index from
			// SGUIBase.
			transform.parent.SendMessage("BTN_INDEX", index, SendMessageOptions.DontRequireReceiver);
			
			lastIdTouch = -100;
			isDown = false;
			
			if (withRotateEffect)
			{
				StartCoroutine("RotateEffect");
			}
		}
	}
	
	
	public virtual void OnTouchDown(int i)
	{
	}
	
	
	public virtual void Visable(bool b)
	{
		if (b)
		{
			if (upTexture && meshBTN)
			{
				meshBTN.renderer.material.mainTexture = upTexture;
			}
			collider.enabled = true;
		}
		else
		{
			if (visableTexture && meshBTN)
			{
				meshBTN.renderer.material.mainTexture = visableTexture;
			}
			collider.enabled = false;
		}
	}
	
	/// <summary>
	/// This releases the press without sending any message, which cancels the click for the owning
	/// touch.
	/// </summary>
	public virtual void OnTouchUp(int i)
	{
		if (lastIdTouch == i)
		{
			lastIdTouch = -100;
			isDown = false;
			
			if (upTexture && meshBTN)
			{
				meshBTN.renderer.material.mainTexture = upTexture;
			}
		}
	}
	
	/// <summary>
	/// The weight rises at 3 per second, reaching 1 in about a third of a second. It holds for 0.5
	/// s, then falls back at the same rate, and the result may slightly overshoot 1 or 0.
	/// </summary>
	public virtual IEnumerator RotateEffect()
	{
		while (rotateWeight < 1f)
		{
			rotateWeight += Time.deltaTime * 3f;
			yield return null;

		}
		yield return new WaitForSeconds(0.5f);
		while (rotateWeight > 0f)
		{
			rotateWeight -= Time.deltaTime * 3f;
			yield return null;
		}
	}
}
