using TMPro;
using UnityEngine;

/// <summary>
/// Rebinding panel: the next typed character becomes the key for the slot chosen with setInt.
/// </summary>
public class KeyChange : MonoBehaviour 
{
	public bool changing;
	private int keyRef = -1;
	[SerializeField] private TextMeshProUGUI[] buttons; 

	/// <summary>
	/// Relies on InputController's statics already being assigned; Paint falls back to "e" when
	/// nothing is saved.
	/// </summary>
	public void set ()
	{
		if (PlayerPrefs.HasKey("Up"))
		{
			InputController.vertical.pos = PlayerPrefs.GetString("Up");
			buttons[0].text = PlayerPrefs.GetString("Up");
		}

		if (PlayerPrefs.HasKey("Down"))
		{
			InputController.vertical.neg = PlayerPrefs.GetString("Down");
			buttons[1].text = PlayerPrefs.GetString("Down");
		}

		if (PlayerPrefs.HasKey("Left"))
		{
			InputController.horizontal.neg = PlayerPrefs.GetString("Left");
			buttons[3].text = PlayerPrefs.GetString("Left");
		}

		if (PlayerPrefs.HasKey("Right"))
		{
			InputController.horizontal.pos = PlayerPrefs.GetString("Right");
			buttons[2].text = PlayerPrefs.GetString("Right");
		}

		if (PlayerPrefs.HasKey("Paint"))
		{
			GameController.paintkey = PlayerPrefs.GetString("Paint");
			buttons[4].text = PlayerPrefs.GetString("Paint");
		}
		else
		{
			GameController.paintkey = "e";
		}
	}

	void Update()
	{
		// A click or Escape closes the panel without rebinding.
		if (Input.GetMouseButton(0) || Input.GetMouseButton(0) || Input.GetKey(KeyCode.Escape))
		{
			gameObject.SetActive(false);
		}

		Debug.Log(Input.inputString);

		// inputString holds only characters typed this frame, and only the first is used, so keys
		// that type nothing cannot be bound.
		if (Input.inputString != "")
		{
			ChangeKey();

			gameObject.SetActive(false);
		}
	}

	public void setInt (int i)
	{
		keyRef = i;
	}

	void ChangeKey()
	{
		switch(keyRef)
		{
			case 0:
				InputController.vertical.pos = Input.inputString[0].ToString();
				buttons[0].text = Input.inputString[0].ToString();
				PlayerPrefs.SetString("Up", Input.inputString[0].ToString());
				break;
			case 1:
				InputController.vertical.neg = Input.inputString[0].ToString();
				buttons[1].text = Input.inputString[0].ToString();
				PlayerPrefs.SetString("Down", Input.inputString[0].ToString());
				break;
			case 2:
				InputController.horizontal.pos = Input.inputString[0].ToString();
				buttons[2].text = Input.inputString[0].ToString();
				PlayerPrefs.SetString("Right", Input.inputString[0].ToString());
				break;
			case 3:
				InputController.horizontal.neg = Input.inputString[0].ToString();
				buttons[3].text = Input.inputString[0].ToString();
				PlayerPrefs.SetString("Left", Input.inputString[0].ToString());
				break;
			case 4:
				GameController.paintkey = Input.inputString[0].ToString();
				buttons[4].text = Input.inputString[0].ToString();
				PlayerPrefs.SetString("Paint", Input.inputString[0].ToString());
				break;
		}

		// Cleared after every change, so a later character does nothing until setInt picks a slot
		// again.
		keyRef = -1;

		// Writes PlayerPrefs to disk now, so the bindings persist.
		PlayerPrefs.Save();
	}

}
