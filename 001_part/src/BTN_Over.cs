/*
 * A button that stays pressed only while touches keep arriving. C_TouchInSide must be called
 * repeatedly while a touch is over it. Each call resets counter to 2, and Update counts it down
 * and calls C_TouchOutSide once it reaches 0. On entry the button sends MSG_OVER to both
 * receivers. If it was fully released, it also sends MSG and broadcasts ShowEffect to its siblings
 * through the parent. CallWithMessageName lets code press the button by name as a touch with id
 * 100, which then lapses through the same counter.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class BTN_Over : MonoBehaviour
{
	
	
	/*Objects*/
	public GameObject resiverMessage;
	public GameObject resiverMessage2;
	public string messageText = null;
	
	/*Components*/
	public Transform meshBTN;
	
	private Vector3 firstScale = new Vector3(0, 0, 0);
	
	public bool withRotateEffect = false;
	public float expand = 1.2f;
	
	private bool isDown = false;
	private float rotateWeight = 0;
	
	public Texture2D downTexture;
	public Texture2D upTexture;
	
	public Texture2D visableTexture;
	
	public bool soundOn = true;
	
	private int lastIdTouch = -100;
	
	/// <summary>
	/// This is a frame countdown that keeps a press alive. For example, after a touch sets it to 2,
	/// three Updates without a further touch bring it to 0 and release the button.
	/// </summary>
	private int counter = 0;
	
	/*Functions*/
	public virtual void Start()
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
	
	public virtual float GetValue()
	{
		// The press state is returned as an axis-like value: 1 while held and 0 otherwise.
		return isDown ? 1f : 0f;
	}
	
	
	public virtual bool IsDown()
	{
		return isDown;
	}
	
	
	// Update is called once per frame
	public virtual void Update()
	{
		
		if (withRotateEffect)
		{
			transform.eulerAngles = new Vector3(0, 0, (Mathf.Sin(Time.time * 9f) * 19f) * rotateWeight);
		}
		
		if (meshBTN)
		{
			if ((isDown))
			{
				meshBTN.localScale = Vector3.Lerp(meshBTN.localScale, firstScale * expand, Time.deltaTime * 22f);
			}
			else if (!(isDown))
			{
				meshBTN.localScale = Vector3.Lerp(meshBTN.localScale, firstScale, Time.deltaTime * 6f);
			}
		}
		
		if (isDown && counter <= 0)
		{
			C_TouchOutSide();
		}
		counter--;
		


	}
	
	public virtual void CallWithMessageName(string str)
	{
		if (messageText == str)
		{
			// ShowEffect is broadcast here regardless of state. C_TouchInSide broadcasts it again
			// when the button was released, so the effect can be requested twice.
			transform.parent.BroadcastMessage("ShowEffect", SendMessageOptions.DontRequireReceiver);
			C_TouchInSide(100);
		}
	}
	
	public virtual void C_TouchInSide(int i)
	{
		// Id 100 and any other positive touch id lock out later calls until release, although
		// those calls still refresh counter below. An id of 0 or less lets each call re-enter this
		// block.
		if (lastIdTouch <= 0)
		{
			// MSG_OVER is sent only on the transition from released to pressed.
			if (!(isDown))
			{
				if (resiverMessage)
				{
					resiverMessage.SendMessage("MSG_OVER", messageText, SendMessageOptions.DontRequireReceiver);
				}
				if (resiverMessage2)
				{
					resiverMessage2.SendMessage("MSG_OVER", messageText, SendMessageOptions.DontRequireReceiver);
				}
				
			}
			
			isDown = true;
			
			if (downTexture && meshBTN)
			{
				meshBTN.renderer.material.mainTexture = downTexture;
			}
			
			// MSG fires only when the previous owner was the -100 sentinel, which means once per
			// fresh press. A touch with id 0 never triggers it again on its repeated calls.
			if (lastIdTouch < 0)
			{
				if (resiverMessage)
				{
					resiverMessage.SendMessage("MSG", messageText, SendMessageOptions.DontRequireReceiver);
				}
				
				transform.parent.BroadcastMessage("ShowEffect", SendMessageOptions.DontRequireReceiver);
			}
			
			lastIdTouch = i;
		}
		
		
		// This sits outside the ownership check, so any touch over the button keeps it held.
		counter = 2;
	}
	
	public virtual void C_TouchDown(int i)
	{
		C_TouchInSide(i);
	}
	
	
	public virtual void C_TouchOutSide()
	{
		if (upTexture && meshBTN)
		{
			meshBTN.renderer.material.mainTexture = upTexture;
		}
		
		lastIdTouch = -100;
		isDown = false;
		
		if (withRotateEffect)
		{
			StartCoroutine("RotateEffect");
		}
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
