using UnityEngine;

public class ASD : MonoBehaviour
{

	public byte A1, AC;
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

		/// <summary>
		/// Wraps a value into the byte range 0..255.
		/// </summary>
		public static byte Rot (byte a)
	{
		// Modulo 256 keeps the result within the byte range.
		int temp = (a % 256);
		// integer mod returns negative numbers when the left side is negative.
		// so, fix that:
		if (temp < 0)
			return (byte)(256 + temp);
		return (byte)temp;
	}
}
