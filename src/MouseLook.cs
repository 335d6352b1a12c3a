using UnityEngine;

/// <summary>
/// Turns its transform by one mouse axis: Mouse X turns the body, Mouse Y pitches the camera. Idle's sway
/// is added to the mouse, so it reaches the view.
/// </summary>
public class MouseLook : MonoBehaviour 
{
	[SerializeField] private string axis = "Mouse X";
	[SerializeField] private float sensitivity = 2f;
	private float angle;

	void Update ()
	{
		if (axis == "Mouse X")
		{
			angle += (Input.GetAxis(axis) + Idle.looking.x) * sensitivity;
			transform.localRotation = Quaternion.Euler(new Vector3(0, angle, 0));
		}
		else
		{
			angle = Mathf.Clamp(angle - (Input.GetAxis(axis) + Idle.looking.y) * sensitivity, -90f, 90f);
			transform.localRotation = Quaternion.Euler(new Vector3(angle, 0, 0));
		}
	}
}
