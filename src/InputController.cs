/*
 * Builds smoothed movement axes from key names. Each PlayerInput eases its output toward a press
 * curve while its positive or negative key is held, and toward a release curve afterwards; both
 * curves are sampled on time since the last key change, and values inside the dead zone snap to
 * zero. InputController publishes its two serialized axes as static vertical and horizontal, loads
 * saved bindings through KeyChange.set, and updates both axes each frame.
 */
using System;
using UnityEngine;
[Serializable]
public class PlayerInput
{
	public AnimationCurve pressCurve;
	public AnimationCurve releaseCurve;
	public string pos;
	public string neg;
	public float dead;
	private float outPut;
	private float t = 0;
	/// <summary>
	/// Static, so both axes share it, and it holds whatever the last axis updated left.
	/// </summary>
	public static bool moving = false;



	public void Update()
	{
		t += Time.deltaTime;

		if (Input.GetKeyDown(pos) || Input.GetKeyDown(neg) || Input.GetKeyUp(pos) || Input.GetKeyUp(neg))
		{
			// t restarts on a key change only if moving was false at that moment.
			if (!moving)
			{
				t = 0;
			}
		}

		if (Input.GetKey(pos))
		{
			// At 60 fps, the factor 33.3*deltaTime moves about 56% of the gap per frame.
			outPut = Mathf.Lerp(outPut, pressCurve.Evaluate(t), 33.3f * Time.deltaTime);
			moving = true;
		}
		else if (Input.GetKey(neg))
		{
			outPut = Mathf.Lerp(outPut, -pressCurve.Evaluate(t), 33.3f * Time.deltaTime);
			moving = true;
		}
		else if (outPut > 0)
		{
			outPut = Mathf.Lerp(outPut, releaseCurve.Evaluate(t), 33.3f * Time.deltaTime);
			moving = false;
		}
		else if (outPut < 0)
		{
			outPut = Mathf.Lerp(outPut, -releaseCurve.Evaluate(t), 33.3f * Time.deltaTime);
			moving = false;
		}
		else
		{
			moving = false;
		}

		// For example, dead 0.05 turns 0.03 into 0.
		if (outPut < dead && outPut > -dead)
		{
			outPut = 0;
		}
	}

	public float value()
	{
		return outPut;
	}
}

public class InputController : MonoBehaviour 
{
	[SerializeField] private PlayerInput baseVertical;
	[SerializeField] private PlayerInput baseHorizontal;

	public static PlayerInput vertical;
	public static PlayerInput horizontal;

	[SerializeField] private KeyChange kc;

	void Start()
	{
		vertical = baseVertical;
		horizontal = baseHorizontal;

		// Must come after the static assignments, since set writes key names into vertical and
		// horizontal.
		kc.set();
	}
	
	void Update()
	{
		vertical.Update();
		horizontal.Update();
	}


}
