/*
 * Switches between walking and painting when the right mouse button or paint key is held. During a
 * hold a border grows toward full screen over half a tick, and after tick/2 Switch flips look,
 * movement, mouse lock, click-to-move, paint, canvas, cursor and the static time flag. Holding
 * Escape for escTick opens the menu through playerSwitch. Screenshots go through a save dialog,
 * with the chosen folder kept in PlayerPrefs. The static clock cT runs at a tenth of its speed
 * while time is true and is passed to shaders as _pubT.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using SFB;


public class GameController : MonoBehaviour 
{
	[SerializeField] private MouseLook x;
	[SerializeField] private MouseLook y;
	[SerializeField] private FirstPersonDrifter fp;
	[SerializeField] private LockMouse lm;
	[SerializeField] private PaintController paint;
	[SerializeField] private ClickToMove cm;
	[SerializeField] private GameObject canvas;
	[SerializeField] private Texture2D t;
	[SerializeField] private RectTransform boarder;
	[SerializeField] private MenuFunction menuFunctions;
	[SerializeField] private GameObject mainMenu;
	[SerializeField] private GameObject crosshair;
	/// <summary>
	/// Time after which a held button may switch modes, or a held Escape may open the menu.
	/// </summary>
	private float nT = 0f;
	private float pT;
	[SerializeField] private float tick;
	[SerializeField] private float escTick;
	public static bool painting = false;
	private bool pic= false;
	public static float cT;
	private string folderLocation;
	private bool hasChanged = false;
	/// <summary>
	/// Seconds spent growing or shrinking the border, used as the Lerp factor.
	/// </summary>
	private float bT;
	public static string paintkey;
	public static bool time;
	private int refNum;
	
	
	void Start()
	{
		Resources.UnloadUnusedAssets();
		Input.simulateMouseWithTouches = true;
		
		if(PlayerPrefs.HasKey("PicsFolder"))
		{
			folderLocation = PlayerPrefs.GetString("PicsFolder");
			return;
		}
		
		// Default folder is a Pictures folder beside the data folder: for example, a data path of
		// /Game/Game_Data gives /Game/Pictures/.
		folderLocation = Application.dataPath.Remove(Application.dataPath.LastIndexOf('/')) + "/Pictures/";
	}
	
	void OnApplicationQuit ()
	{
		Resources.UnloadUnusedAssets();
	}

	void Update () 
	{
		// A new press starts a half-tick wait before switching, unless a switch already happened
		// during this hold.
		if (Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(0) || Input.GetKeyDown(paintkey))
		{
			if (hasChanged == false)
			{
				bT = 0;
				nT = Time.time + tick/2f;
			}
		}
		
		if ((Input.GetMouseButton(1) || Input.GetKey(paintkey)) && x.enabled == true)
		{
			bT += Time.deltaTime;
			// Lerp factor is bT/(tick/2), so with tick 1 the border reaches full screen after 0.5
			// s of holding.
			boarder.sizeDelta = Vector2.Lerp(boarder.sizeDelta, new Vector2(Screen.width, Screen.height), bT/(tick/2f));
		}
		else if (boarder.sizeDelta != Vector2.zero && x.enabled == true)
		{
			bT += Time.deltaTime;
			boarder.sizeDelta = Vector2.Lerp(boarder.sizeDelta, Vector2.zero, bT/(tick/2f));
		}
		else
		{
			bT = 0;
		}
		
		if (Input.GetMouseButton(1) || Input.GetKey(paintkey))
		{
			// hasChanged allows one Switch per hold and is cleared on release.
			if (Time.time > nT && x.enabled == true && hasChanged == false)
			{
				bT = 0;
				nT = Time.time + tick;
				Cursor.lockState = CursorLockMode.None;
				AkSoundEngine.PostEvent("WalkingStop", gameObject);
				Switch();
				if (Cursor.visible == false)
				{
					Cursor.visible = true;
				}
				
				hasChanged = true;
			}
		}
		
		if (Input.GetMouseButtonUp(1) || Input.GetKeyUp(paintkey))
		{
			bT = 0f;
			hasChanged = false;
		}
		
		// Shows the canvas again 0.1 s after a screenshot and advances refNum for the next default
		// file name.
		if (Time.time > pT && pic == true)
		{
			pic = false;
			refNum += 1;
			canvas.SetActive(true);
		}
		
		if (x.enabled == true && Input.GetKeyDown(KeyCode.Escape))
		{
			nT = Time.time + escTick;
		}
		
		// playerSwitch turns x off, so this branch runs only once per hold.
		if (x.enabled == true && Input.GetKey(KeyCode.Escape) && Time.time > nT)
		{
			Cursor.lockState = CursorLockMode.None;
			menuFunctions.CameraMove();
			menuFunctions.gameObject.SetActive(true);
			menuFunctions.townTextChange();
			playerSwitch();
			
			if (Cursor.visible == false)
			{
				Cursor.visible = true;
			}
		}


		
		
		// For example, 2 s with time true adds 0.2 to cT.
		if (time == false)
		{
			cT += Time.deltaTime;
		}
		else
		{
			cT += Time.deltaTime * .1f;
		}
		
		
		Shader.SetGlobalFloat("_pubT", cT);
	}
	
	/// <summary>
	/// Each call flips every listed state, so a second call restores the previous mode; cm toggles
	/// only when MenuFunction.controlState is 1, and the crosshair only when it is enabled in the
	/// menu.
	/// </summary>
	public void Switch ()
	{
		x.enabled = !x.enabled;
		y.enabled = !y.enabled;
		lm.enabled = !lm.enabled;
		fp.enabled = !fp.enabled;

		if (MenuFunction.controlState == 1)
		{
			cm.enabled = !cm.enabled;
		}
		
		paint.enabled = !paint.enabled;
		canvas.SetActive(!canvas.activeSelf);
		painting = !painting;
		Cursor.visible = !Cursor.visible;
		time = !time;
		if (menuFunctions.crosshairEnabled == true)
		{
			crosshair.SetActive(!crosshair.activeSelf);
		}
	}



	/// <summary>
	/// Flips the same look, lock, movement, click-to-move, crosshair and cursor states as Switch,
	/// but leaves paint, canvas, painting and time as they are.
	/// </summary>
	public void playerSwitch()
	{
		x.enabled = !x.enabled;
		y.enabled = !y.enabled;
		lm.enabled = !lm.enabled;
		if (MenuFunction.controlState == 1)
		{
			cm.enabled = !cm.enabled;
		}
		fp.enabled = !fp.enabled;
		
		if (menuFunctions.crosshairEnabled == true)
		{
			crosshair.SetActive(!crosshair.activeSelf);
		}
		
		Cursor.visible = !Cursor.visible;
	}
	

	public void ScreenShot ()
	{
		StartCoroutine(takeScreenCap());
	}

	IEnumerator takeScreenCap ()
	{
		// Stays empty until the dialog callback sets it to the chosen path, or to "false" on
		// cancel.
		string file = "";
		canvas.SetActive (false);
		
		// This creates the default Pictures folder even when folderLocation points somewhere else.
		if(Directory.Exists(Application.dataPath.Remove(Application.dataPath.LastIndexOf('/')) + "/Pictures/") == false)
		{
			Directory.CreateDirectory(Application.dataPath.Remove(Application.dataPath.LastIndexOf('/')) + "/Pictures/");
		}

		// With refNum 3, the suggested name is "PaintGameScreenShot -3" with a png extension.
		StandaloneFileBrowser.SaveFilePanelAsync
		(
			"Save File", 
			folderLocation,
			"PaintGameScreenShot -" + refNum.ToString(),
			"png", path => {if (path == "") {Debug.Log("hi");path = "false";} file = path;}
		);
		
		// Resumes once the dialog has answered.
		yield return new WaitUntil(() => file != "");

		if (file != "false")
		{
			// Remembers the chosen folder for the next save.
			folderLocation = Path.GetDirectoryName(file);
			PlayerPrefs.SetString("PicsFolder", folderLocation);
			PlayerPrefs.Save();
			ScreenCapture.CaptureScreenshot(file);
		}
	
		// Runs whether or not a file was saved; Update re-shows the canvas after 0.1 s.
		pic = true;
		pT = Time.time + .1f;
		yield return null;
	}
}
