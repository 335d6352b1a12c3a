/*
 * Each frame, eases the object's local position and rotation back toward zero offset and identity
 * at a rate set by resetSpeed.
 */
using UnityEngine;

public class CamReset : MonoBehaviour {

	private Transform thisTrans;
	[SerializeField] private float resetSpeed;
	

	void Start ()
	{
		thisTrans = transform;
	}
	

	void Update ()
	{
		// Lerp factor is deltaTime*resetSpeed, so larger resetSpeed settles faster; a factor of 1
		// or more snaps straight to zero.
		thisTrans.localPosition = Vector3.Lerp(thisTrans.localPosition, Vector3.zero, Time.deltaTime * resetSpeed);
		thisTrans.localRotation = Quaternion.Slerp(thisTrans.localRotation, Quaternion.identity, Time.deltaTime * resetSpeed);
	}
}
