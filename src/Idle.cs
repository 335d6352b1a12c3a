/*
 * Tracks inactivity. After noInputTick seconds with no key, axis or mouse input, and while the
 * paint canvas is hidden, it shows canvas and eases the static looking vector toward a small
 * random offset. The offset changes at random intervals between tickLow and tickHigh. Any input
 * zeroes looking, hides canvas and restarts the timer.
 */
using System;
using UnityEngine;

public class Idle : MonoBehaviour {

	[SerializeField] private float tickLow;
	[SerializeField] private float tickHigh;
	[SerializeField] private float noInputTick;
	private int i = 1;
	private float nT;
	private float noInput;
	public static Vector2 looking;
	private Vector2 newLook;
	[SerializeField] private GameObject canvas;
	[SerializeField] private GameObject paintCanvas;

	void Start()
	{
		noInput = Time.time + noInputTick;
	}
	


	void Update()
	{
		if (Time.time > nT)
		{
			nT = Time.time + UnityEngine.Random.Range(tickLow, tickHigh);

			// i alternates: one interval picks a fresh random offset and the next mirrors it, so
			// each sway returns the way it came.
			if (i == 1)
			{
				i = -1;
				newLook = new Vector2(UnityEngine.Random.Range(-.02f, .02f), UnityEngine.Random.Range(-.01f, .01f));
			}
			else
			{
				i = 1;
				newLook = -newLook;
			}
		}

		if (Time.time > noInput && !paintCanvas.activeSelf)
		{
			// At 60 fps, the factor 3.33*deltaTime closes about 5.5% of the gap per frame.
			looking = Vector2.Lerp(looking, newLook, 3.33f * Time.deltaTime);

			if (!canvas.activeSelf)
			{
				canvas.SetActive(true);
			}
		}

		if (Input.anyKey || Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
		{
			looking = Vector2.zero;
			noInput = Time.time + noInputTick;

			if (canvas.activeSelf)
			{
				canvas.SetActive(false);
			}
		}
	}
}
