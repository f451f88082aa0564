/*
 * Marks a camera pose. Set passes this object to the CameraCollection singleton, which blends the
 * main camera toward its position, rotation and field of view. autoSet does this at Start.
 */
using UnityEngine;

[System.Serializable]
public class CamPoint : MonoBehaviour
{
	/*Compomemts*/
	public Camera cam;
	
	/*Settings*/
	public float lerpSpeed = 1f;
	public bool autoSet = false;
	
	public virtual void Awake()
	{
		if (cam == null)
		{
			// The fov is read from this camera, so a CamPoint needs one, either assigned or on the
			// same object.
			cam = base.camera;
		}
	}
	
	public virtual void Start()
	{
		if (autoSet)
		{
			Set();
		}
	}
	
	public virtual void Set()
	{
		Set(lerpSpeed);
	}
	
	public virtual void Set(float speed)
	{
		// CameraCollection.P must already be set by its Awake.
		CameraCollection.P.SetPoint(this, speed);
	}

	public virtual void Main()
	{
	}
}
