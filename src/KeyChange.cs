/*
 * Loads and edits key bindings kept in PlayerPrefs. set copies any saved Up, Down, Left, Right and
 * Paint keys into the static input axes and GameController.paintkey and shows them on button
 * labels, with "e" as the default paint key. While this object is active, the first typed
 * character becomes the binding chosen by setInt and is saved, then the object deactivates; mouse
 * buttons or Escape close it.
 */
using TMPro;
using UnityEngine;

public class KeyChange : MonoBehaviour 
{
	public bool changing;
	/// <summary>
	/// -1 means no slot is chosen, so ChangeKey's switch matches no case.
	/// </summary>
	private int keyRef = -1;
	/// <summary>
	/// Label order is 0 Up, 1 Down, 2 Right, 3 Left, 4 Paint, matching keyRef.
	/// </summary>
	[SerializeField] private TextMeshProUGUI[] buttons; 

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
		if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetKey(KeyCode.Escape))
		{
			// Deactivating does not end this Update, so a character typed in the same frame is
			// still bound below.
			gameObject.SetActive(false);
		}

		Debug.Log(Input.inputString);

		// When several characters arrive in one frame, only the first is used.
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
		// Bound lower case, as key names are.
		string key = Input.inputString[0].ToString().ToLowerInvariant();

		switch(keyRef)
		{
			case 0:
				InputController.vertical.pos = key;
				buttons[0].text = key;
				PlayerPrefs.SetString("Up", key);
				break;
			case 1:
				InputController.vertical.neg = key;
				buttons[1].text = key;
				PlayerPrefs.SetString("Down", key);
				break;
			case 2:
				InputController.horizontal.pos = key;
				buttons[2].text = key;
				PlayerPrefs.SetString("Right", key);
				break;
			case 3:
				InputController.horizontal.neg = key;
				buttons[3].text = key;
				PlayerPrefs.SetString("Left", key);
				break;
			case 4:
				GameController.paintkey = key;
				buttons[4].text = key;
				PlayerPrefs.SetString("Paint", key);
				break;
		}

		// Clears the slot, so later typing binds nothing until setInt is called again.
		keyRef = -1;

		// Writes the new binding to disk.
		PlayerPrefs.Save();
	}

}
