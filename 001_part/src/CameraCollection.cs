/*
 * A singleton camera rig that glides toward whichever CamPoint was last passed to SetPoint. Three
 * cascaded lerps give an eased blend weight, which drives position, rotation and fov each physics
 * step. Awake requires a CamPoint on the same object as the initial target, and cam must be
 * assigned.
 */
using UnityEngine;

[System.Serializable]
public class CameraCollection : MonoBehaviour
{
	/*Components*/
	[System.NonSerialized]
	public static CameraCollection P;// instance
	
	private CamPoint lastCamPoint = null;
	private CamPoint currentCamPoint = null;
	
	/*Weights*/
	private float weight1 = 0;
	private float weight2 = 0;
	private float weight3 = 0;
	
	private float speed = 0;
	
	public Camera cam;
	
	public virtual void Awake()
	{
		//  init instance in awake function
		P = this;
		
		//  caching first component in game object
		lastCamPoint = (CamPoint) base.GetComponent(typeof(CamPoint));
		currentCamPoint = lastCamPoint;
	}

	public virtual void FixedUpdate()
	{
		// The target is 1.1 rather than 1 so that the trailing weight3 actually passes 1 instead
		// of only approaching it. Unity's Lerp clamps t, so the camera then snaps exactly onto the
		// point.
		weight1 = Mathf.Lerp(weight1, 1.1f, Time.deltaTime * speed);
		weight2 = Mathf.Lerp(weight2, weight1,Time.deltaTime * speed);
		weight3 = Mathf.Lerp(weight3, weight2,Time.deltaTime * speed);
		
		// weight3 is a fraction of the remaining gap per step, so the approach starts slowly and
		// speeds up as the weights grow.
		base.transform.position = Vector3.Lerp(
		        base.transform.position, currentCamPoint.transform.position, weight3);
		
		base.transform.rotation = Quaternion.Lerp(
		       base.transform.rotation, currentCamPoint.transform.rotation, weight3);

		cam.fov = Mathf.Lerp(cam.fov, currentCamPoint.cam.fov, weight3);
	}
	
	public virtual void SetPoint(CamPoint cp, float speed)
	{
		// Re-selecting the current point is ignored, so the blend is not restarted.
		if ((currentCamPoint == cp))
		{
			return;
		}
		
		weight1 = (weight2 = (weight3 = 0));
		// Each new target restarts the eased curve from zero, at 60% of the requested speed.
		this.speed = speed * 0.6f;
		
		lastCamPoint = currentCamPoint;
		currentCamPoint = cp;
	}
	
	
	// Set Veiw Port of camera
	public virtual void SetViewPortH(float f)
	{
		float y;
		Rect rect;
		// Rect is a struct, so it is copied, its y is changed and the whole rect is assigned back.
		// Only the viewport's y changes.
		Rect rect2 = cam.rect;
		y = f;
		rect2.y = y;
		rect = rect2;
		cam.rect = rect;
	}
}
