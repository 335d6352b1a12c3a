/*
 * Drifts a cloud along direction each frame while GameController.time is false, scales it by a
 * curve sampled on the fraction of distance covered, and returns it to its start once it passes
 * distance. Start first offsets it by startPoint times distance along the normalized direction, so
 * clouds can begin partway through the loop.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour {

	[SerializeField] private Vector3 direction;
	[SerializeField] private float distance;
	[SerializeField] private float startPoint;
	[SerializeField] private AnimationCurve size;
	private Transform thisTrans;
	private Vector3 startPos;
	private Vector3 maxScale;

	void Start ()
	{
		thisTrans = transform;
		startPos = thisTrans.position;
		maxScale = thisTrans.localScale;
		thisTrans.position += direction.normalized * distance * startPoint;
	}
	

	void Update ()
	{
		if (GameController.time == false)
		{
			thisTrans.position += direction * Time.deltaTime;
			// Curve input runs from 0 at the start point to just over 1 at the wrap.
			thisTrans.localScale = maxScale * size.Evaluate(Vector3.Distance(thisTrans.position, startPos)/distance);
			
			if (Vector3.Distance(thisTrans.position, startPos) > distance)
			{
				thisTrans.position = startPos;
			}
		}
	}
}
