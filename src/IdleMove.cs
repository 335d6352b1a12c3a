/*
 * Every tick seconds, picks a target rotation up to amount degrees off the current one on X and Y,
 * then slowly slerps toward it at 0.1*deltaTime per frame.
 */
using System;
using UnityEngine;

public class IdleMove : MonoBehaviour {

	private Transform thisTrans;
	[SerializeField] private float tick;
	private float nT;
	[SerializeField] private float amount;
	private Vector3 newLook;

	void Start ()
	{
		thisTrans = transform;
	}

	void Update()
	{
		if (Time.time > nT)
		{
			nT = Time.time + tick;
			newLook = thisTrans.rotation.eulerAngles + new Vector3(UnityEngine.Random.Range(-amount, amount), UnityEngine.Random.Range(-amount, amount));
		}

		thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, Quaternion.Euler(newLook), 0.1f * Time.deltaTime);
	}
}
