/*
 * Holds an integer id on a GameObject and has no behavior of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyRec : MonoBehaviour
{
	public int id;

	public virtual void Start()
	{
	}
}
