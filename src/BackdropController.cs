/*
 * Spins the object's local z angle away from its starting angle at rotaionSpeed degrees per second
 * while rotate is set, wrapping the added offset at maxDegreesToAddToRotation.
 */
using UnityEngine;

public class BackdropController : MonoBehaviour {
	
	public bool rotate = false;
	
	public float rotaionSpeed;
	public float maxDegreesToAddToRotation;
	
	private float addToAngle = 0;
	
	private float startAngle;
	
	private Transform trans;
	
	// Use this for initialization
	void Start () {
		startAngle = gameObject.transform.localEulerAngles.z;
		trans = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (rotate) {
			
			addToAngle += Time.deltaTime * rotaionSpeed;
			
			// With a maximum of 90, an offset of 95 wraps to 5; a maximum of zero or less leaves
			// the offset unbounded.
			if (maxDegreesToAddToRotation > 0) {
				while (addToAngle > maxDegreesToAddToRotation) {
					addToAngle -= maxDegreesToAddToRotation;
				}
			}
			
			var angles = trans.localEulerAngles;
			angles.z = startAngle + addToAngle;
			
			trans.localEulerAngles = angles;
		}
	}
}
