/*
 * Singleton message panel: Show(i) turns the root on, broadcasts index i to "ITEM"-tagged
 * children, and turns the root off again four seconds later.
 */
using UnityEngine;
using System.Collections;
using System;

public class MessageLog : MonoBehaviour {

	[NonSerialized]
	public static MessageLog P;
	public GameObject root;
	public Group_SGUI gui;

	public virtual void Awake () {
		P = this;
	}

	public virtual void Start () {
		root.SetActive(false);
	}

	public virtual void Update () {
		
	}

	public virtual void Show (int i) {
		StartCoroutine_Auto(_Show(i));
	}

	public virtual IEnumerator _Show (int i) {
		root.SetActive(true);
		gui.SetChildDataWithTagBroadcast("ITEM", i);
		yield return new WaitForSeconds(4);
		root.SetActive(false);
	}
	

}
