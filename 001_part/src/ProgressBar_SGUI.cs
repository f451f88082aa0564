/*
 * A MonoBehaviour whose Start, Update and Main have empty bodies.
 */
using UnityEngine;

[System.Serializable]
public class ProgressBar_SGUI : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
