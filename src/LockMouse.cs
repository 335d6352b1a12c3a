using UnityEngine;

/// <summary>
/// Keeps the cursor locked while enabled; GameController unlocks it before disabling this.
/// </summary>
public class LockMouse : MonoBehaviour 
{
	void Update ()
	{
		Cursor.lockState = CursorLockMode.Locked;
	}
}
