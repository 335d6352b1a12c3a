using TMPro;
using UnityEngine;

/// <summary>
/// The menu that a held Escape opens: its control option, its camera and town text, and its play button.
/// </summary>
public class MenuFunction : MonoBehaviour 
{
	/// <summary>
	/// 0: keys only; 1: click-to-move as well.
	/// </summary>
	public static int controlState;
	public bool crosshairEnabled;
	[SerializeField] private Transform menuCamera;
	[SerializeField] private Transform playerCamera;
	[SerializeField] private TextMeshProUGUI townText;
	[SerializeField] private string town;
	[SerializeField] private GameController gameController;

	public void setControlState (int i)
	{
		controlState = i;
	}

	/// <summary>
	/// Starts the menu camera from the player's view; its CamReset eases it into the menu view.
	/// </summary>
	public void CameraMove ()
	{
		menuCamera.position = playerCamera.position;
		menuCamera.rotation = playerCamera.rotation;
	}

	public void townTextChange ()
	{
		townText.text = town;
	}

	public void Play ()
	{
		gameObject.SetActive(false);
		gameController.playerSwitch();
	}
}
