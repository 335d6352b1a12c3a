using UnityEngine;

/// <summary>
/// Walks the player along its forward and right by InputController's smoothed axes.
/// </summary>
public class FirstPersonDrifter : MonoBehaviour 
{
	[SerializeField] private float walkSpeed = 4f;

	void Update ()
	{
		transform.position += (transform.forward * InputController.vertical.value() + transform.right * InputController.horizontal.value()) * (walkSpeed * Time.deltaTime);
	}
}
