/*
 * Lets the player aim with the camera while the left mouse button is held and moves a marker
 * toward the floor point hit by a forward ray. On release, a fade trigger and a coroutine start
 * together: the coroutine posts walking sounds and moves the player onto the marker 0.2 s later,
 * while the marker is hidden. Each frame a line renderer draws an arch between the marker and a
 * point half a unit below and right of the player.
 */
using UnityEngine;
using System.Collections;

public class ClickToMove : MonoBehaviour {

	[SerializeField] private Transform player;
	[SerializeField] private Transform toPosition;
	private Transform cam;
	public bool moving = false;
	[SerializeField] private LayerMask layerMask;
	[SerializeField] private Animator fade;
	private LineRenderer line;

	void Start ()
	{
		cam = transform;
		line = toPosition.GetComponent<LineRenderer>();
	}
	

	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			moving = true;
		}
		
		// Release is caught by the held state being false while moving is still set, so the move
		// fires once per press.
		if (!Input.GetMouseButton(0) && moving == true)
		{
			moving = false;
			StartCoroutine(fadeMove());
			fade.SetTrigger("Fade");
			toPosition.gameObject.SetActive(false);
		}
		
		if (moving == true)
		{
			toPosition.gameObject.SetActive(true);
			
			RaycastHit hit;
			if (!Physics.Raycast(cam.position, cam.forward, out hit, 10f, layerMask))
			{
				return;
			}
			
			// Only hits tagged Concrete, Sand or Water count; any other hit, or a miss, returns
			// before the arc is redrawn.
			if (hit.transform.tag != "Concrete" && hit.transform.tag != "Sand" && hit.transform.tag != "Water")
			{
				return;
			}
			
			toPosition.position = Vector3.Lerp(toPosition.position, hit.point, 6.66f * Time.deltaTime);
		}
		
		// The marker-to-anchor distance is split into 40 steps, and point i sits i steps from the
		// marker.
		float distance = Vector3.Distance(toPosition.position, player.position - Vector3.up * .5f + player.right * .5f);
		distance /= 40f;
		for (int i = 0; i < line.positionCount; i ++)
		{
			// distance*i/(distance*40) reduces to i/40, so heightOff is 1-(2i/40-1)^2: 0 at i=0, 1
			// at i=20, 0 again at i=40.
			float heightOff = -((2f*(distance*i/(distance*40f))-1f)*(2f*(distance*i/(distance*40f))-1f))+1f;
			line.SetPosition(i, toPosition.position + (player.position - Vector3.up * .5f + player.right * .5f - toPosition.position).normalized * (distance * i) + Vector3.up * heightOff);
		}
	}
	

	IEnumerator fadeMove()
	{
		AkSoundEngine.PostEvent("Walking", player.gameObject);
		yield return new WaitForSeconds(.2f);
		// The player lands one unit above the marker.
		player.position = toPosition.position + Vector3.up;
		yield return new WaitForSeconds(.2f);
		AkSoundEngine.PostEvent("WalkingStop", player.gameObject);
	}
}
