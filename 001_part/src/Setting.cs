/*
 * Hides this page and calls its empty OnHidePage hook when Escape is pressed.
 */
using UnityEngine;

public class Setting : MonoBehaviour {

	public virtual void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
				gameObject.SetActive(false);
				OnHidePage();
		}
	}
	
	public virtual void OnShowPage () {
		
	}
	
	public virtual void OnHidePage () {
		
	}
	
	public virtual void Main () {
	}
}
