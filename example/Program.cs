// The start: it does the host's part for the scripts in src/. It builds the one scene in code, setting each
// script's fields as the scene file would, then reads standard input: a line is either frames ("N tokens":
// N frames with those keys and buttons held) or a button of the scene's UI; after each line it prints a
// status line. At the end of input it quits.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The constructor resets the host and builds every object, so it must run before any frame. The
// scene is built only once per run.
var scene = new Scene();
string line;
// Reads until standard input ends. The save-dialog stub reads its answer from this same input, so
// a line it takes never reaches Run.
while ((line = Console.ReadLine()) != null)
{
	scene.Run(line);
	Console.WriteLine(scene.Status());
}
// Calls OnApplicationQuit on each live behaviour, then writes the prefs to their file.
Host.Quit();

public class Scene
{
	public GameObject player, cam, paintCanvas, idleCanvas, crosshair, menu, menuCam, panel, marker, cloud, bird, ball, cat;
	public RectTransform border;
	public GameController game;
	public KeyChange keys;
	public TextMeshProUGUI[] labels = new TextMeshProUGUI[5];
	public TextMeshProUGUI townText;
	public MenuFunction menuFunction;
	public ClickToMove clickToMove;
	public LCExampleScript printer;

	public Scene()
	{
		// Must come before any GameObject is made. It empties the host's object list, which each
		// new GameObject joins, and puts the scripts' static fields, such as
		// MenuFunction.controlState, back to their defaults.
		Host.Reset(typeof(GameController).Assembly);
		player = new GameObject("Player");
		player.transform.position = new Vector3(0, 1, 0);
		// Keeps the default Mouse X axis, so it turns the whole player. The camera's own MouseLook
		// below pitches only the camera.
		var yaw = player.AddComponent<MouseLook>();
		var drifter = player.AddComponent<FirstPersonDrifter>();
		var lockMouse = player.AddComponent<LockMouse>();
		cam = Child("Camera", player, new Vector3(0, .8f, 0));
		cam.AddComponent<Camera>();
		// Host.Set returns its target, so a component can be made, configured and kept in a
		// variable in one step.
		var pitch = Host.Set(cam.AddComponent<MouseLook>(), "axis", "Mouse Y");
		marker = new GameObject("Marker");
		marker.AddComponent<LineRenderer>().positionCount = 40;
		marker.SetActive(false);
		// Layer mask 1 matches only objects on layer 0, which every object here keeps. ClickToMove
		// starts disabled, and the frame loop skips disabled behaviours until something enables
		// it.
		clickToMove = Host.Set(cam.AddComponent<ClickToMove>(), "player", player.transform, "toPosition", marker.transform, "layerMask", (LayerMask)1, "fade", new GameObject("Fade").AddComponent<Animator>());
		clickToMove.enabled = false;
		Host.Set(cam.AddComponent<DrawEffect>(), "draw", Shader.Find("Draw"), "draw2", Shader.Find("Draw2"), "noise", new Texture2D(8, 8), "width", 1.5f, "threshold", .2f, "replacement", Shader.Find("DepthNormals"));
		// The ground's top face sits at y 0 (centre -0.5, height 1), just under the player at y 1.
		// The house box spans x -2..2, y 0..4 and z 7..9.
		Box("Ground", "Concrete", new Vector3(0, -.5f, 0), new Vector3(100, 1, 100));
		Box("House", "Untagged", new Vector3(0, 2, 8), new Vector3(4, 4, 2));

		paintCanvas = new GameObject("PaintCanvas");
		paintCanvas.SetActive(false);
		idleCanvas = new GameObject("IdleCanvas");
		idleCanvas.SetActive(false);
		crosshair = new GameObject("Crosshair");
		border = new GameObject("Border").AddComponent<RectTransform>();
		var paint = new GameObject("Paint").AddComponent<PaintController>();
		paint.enabled = false;
		Host.Set(new GameObject("Idle").AddComponent<Idle>(), "tickLow", 1f, "tickHigh", 2f, "noInputTick", 5f, "canvas", idleCanvas, "paintCanvas", paintCanvas);

		panel = new GameObject("KeyPanel");
		// Labels 0 to 4 in this order. The w/s and d/a pairs match the keys given to the two axes
		// built below.
		var defaults = new[] { "w", "s", "d", "a", "e" };
		for (int i = 0; i < 5; i++)
		{
			labels[i] = new GameObject("Label" + i).AddComponent<TextMeshProUGUI>();
			labels[i].text = defaults[i];
		}
		keys = Host.Set(panel.AddComponent<KeyChange>(), "buttons", labels);
		// Inactive, so its KeyChange gets no Start or Update until the rebind command activates
		// the panel.
		panel.SetActive(false);
		Host.Set(new GameObject("Input").AddComponent<InputController>(), "baseVertical", Axis("w", "s"), "baseHorizontal", Axis("d", "a"), "kc", keys);

		menu = new GameObject("Menu");
		menu.transform.position = new Vector3(0, 30, -40);
		menu.transform.localRotation = Quaternion.Euler(new Vector3(30, 0, 0));
		menuCam = Child("MenuCamera", menu, Vector3.zero);
		Host.Set(menuCam.AddComponent<CamReset>(), "resetSpeed", 2f);
		menuFunction = menu.AddComponent<MenuFunction>();
		menuFunction.crosshairEnabled = true;
		menu.SetActive(false);
		// Names must match the scripts' field names exactly, boarder included: GetField gives null
		// for an unknown name, and SetValue on it then throws.
		game = Host.Set(new GameObject("Game").AddComponent<GameController>(), "x", yaw, "y", pitch, "fp", drifter, "lm", lockMouse, "paint", paint, "cm", clickToMove, "canvas", paintCanvas, "boarder", border, "menuFunctions", menuFunction, "mainMenu", menu, "crosshair", crosshair, "tick", 1f, "escTick", 1f);
		// Set only now because gameController must already exist. The town text object is created
		// inline and also kept in townText.
		Host.Set(menuFunction, "menuCamera", menuCam.transform, "playerCamera", cam.transform, "townText", townText = new GameObject("TownText").AddComponent<TextMeshProUGUI>(), "town", "Harbour Town", "gameController", game);

		cloud = new GameObject("Cloud");
		cloud.transform.position = new Vector3(0, 40, 0);
		// The size curve rises from 0 to 1 at its middle and falls back to 0 at its end.
		Host.Set(cloud.AddComponent<CloudMove>(), "direction", new Vector3(2, 0, 0), "distance", 20f, "startPoint", .5f, "size", new AnimationCurve(new Keyframe(0, 0), new Keyframe(.5f, 1), new Keyframe(1, 0)));
		bird = new GameObject("Bird");
		Host.Set(bird.AddComponent<IdleMove>(), "tick", 1f, "amount", 20f);
		ball = new GameObject("Ball");
		ball.AddComponent<Rigidbody>();
		Host.Set(ball.AddComponent<ConstantRandForce>(), "direction", new Vector3(1, 1, .5f));
		cat = new GameObject("Cat");
		cat.AddComponent<Animator>();
		Host.Set(cat.AddComponent<LookAt>(), "player", player.transform, "tick", 1f, "max", 3f, "anim", "Stretch", "sound", "Meow");
		var entity = new GameObject("EntityCamera");
		entity.AddComponent<Camera>();
		Host.Set(entity.AddComponent<EntityCam>(), "shader", Shader.Find("Entity"), "rep", Shader.Find("EntityReplace"));
		// LCExampleScript's fields are public, so they are set directly rather than through
		// Host.Set.
		printer = new GameObject("Printer").AddComponent<LCExampleScript>();
		printer.texture2D = new Texture2D(16, 16);
		printer.inputField = new GameObject("PathField").AddComponent<InputField>();
		printer.copies = 2;
	}

	/// <summary>
	/// The parent is set before localPosition, so the offset given in at is taken relative to the
	/// parent.
	/// </summary>
	static GameObject Child(string name, GameObject parent, Vector3 at)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = at;
		return child;
	}

	/// <summary>
	/// The stub's Physics.Raycast sizes each BoxCollider from its object's localScale, so the size
	/// set here is also the collider's size.
	/// </summary>
	static void Box(string name, string tag, Vector3 at, Vector3 size)
	{
		var box = new GameObject(name) { tag = tag };
		box.transform.position = at;
		box.transform.localScale = size;
		box.AddComponent<BoxCollider>();
	}

	/// <summary>
	/// Both axes share these values: a dead zone of 0.01, a press curve rising from 0 to 1 over
	/// 0.3, and a release curve falling from 0.5 to 0 over 0.2.
	/// </summary>
	static PlayerInput Axis(string pos, string neg) => new PlayerInput { pos = pos, neg = neg, dead = .01f, pressCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(.3f, 1)), releaseCurve = new AnimationCurve(new Keyframe(0, .5f), new Keyframe(.2f, 0)) };

	/// <summary>"N tokens" runs N frames; otherwise a UI button: screenshot, switch, play, controls N, rebind N, print, printpath PATH.</summary>
	public void Run(string line)
	{
		// Splits at the first space only. For example, "3 w mousex=5" gives "3" and "w mousex=5",
		// which runs three frames, each holding w with the mouse moving 5 on x.
		var words = line.Trim().Split(' ', 2);
		var rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "screenshot": game.ScreenShot(); break;
			case "switch": game.Switch(); break;
			case "play": menuFunction.Play(); break;
			// A missing or non-numeric argument makes int.Parse throw, and nothing here catches
			// it.
			case "controls": menuFunction.setControlState(int.Parse(rest)); break;
			case "rebind":
				// The panel is activated before setInt so that its KeyChange is live in the frames
				// that follow.
				panel.SetActive(true);
				keys.setInt(int.Parse(rest));
				break;
			case "print": printer.printSmileButton(); break;
			case "printpath":
				printer.inputField.text = rest;
				printer.printByPathButton();
				break;
			default:
				// A count of 0 or less runs no frame. An empty line gives an empty first word and
				// is passed over without a message.
				if (int.TryParse(words[0], out int frames)) for (int i = 0; i < frames; i++) Host.Frame(rest);
				else if (words[0] != "") Console.WriteLine("unknown: " + line);
				break;
		}
	}

	public string Status()
	{
		// Euler angles come back in 0..360.
		float yaw = player.transform.rotation.eulerAngles.y, pitch = cam.transform.localRotation.eulerAngles.x;
		var shown = new[] { paintCanvas, idleCanvas, crosshair, menu, panel, marker }.Where(o => o.activeSelf).Select(o => o.name);
		// Pitch above 180 is shown as negative, so 350 becomes -10. The mode checks painting
		// before the menu. The clock reads 0 until something sets the _pubT global. With 0.02 s
		// frames, 50 frames give t=1.00.
		return $"t={Time.time:F2} mode={(GameController.painting ? "paint" : menu.activeSelf ? "menu" : "walk")} pos={player.transform.position} yaw={yaw:F1} pitch={(pitch > 180 ? pitch - 360 : pitch):F1} border={border.sizeDelta} shown=[{string.Join(",", shown)}] clock={Shader.GetGlobalFloat("_pubT"):F2}";
	}
}
