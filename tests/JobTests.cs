/*
 * Runs the game's scene through scripted steps and checks positions, UI state, saved preferences,
 * files and log output. Each test builds a fresh Scene in the constructor and drives it with Run
 * strings. Log captures console output for behaviour that shows only as printed lines.
 * PlayerPrefs, Console, Cursor and the static controller fields are shared by the whole process,
 * so parallel test runs are switched off.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test runs the example's scene through the engine stand-in's frame loop.</summary>
public class JobTests
{
	Scene s;

	/// <summary>
	/// Wiping PlayerPrefs first keeps bindings and the pictures folder saved by an earlier test out
	/// of this scene.
	/// </summary>
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		s = new Scene();
	}

	/// <summary>
	/// The finally block restores the real writer even when act throws, so later tests still print
	/// normally.
	/// </summary>
	static string Log(Action act)
	{
		var log = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut(log);
		try { act(); }
		finally { Console.SetOut(stdout); }
		return log.ToString();
	}

	Vector3 At => s.player.transform.position;

	[Fact]
	public void WalkKeysMoveThePlayerAlongItsFacing()
	{
		// With no turn yet, holding w moves the player along +z only; after the mouse turn, the
		// same walk moves it along +x.
		s.Run("25 w");
		Assert.True(At.z > 1 && Math.Abs(At.x) < .01f);
		s.Run("1 mousex=45");
		s.Run("25 w");
		Assert.True(At.x > 1);
	}

	[Fact]
	public void WalkAxisSnapsToZeroInsideTheDeadZoneAfterRelease()
	{
		s.Run("10 w");
		// One step after release the axis is still above .1, so it eases off rather than dropping
		// at once; 30 steps later it is inside the dead zone and reads exactly 0.
		s.Run("1");
		Assert.True(InputController.vertical.value() > .1f);
		s.Run("30");
		Assert.Equal(0f, InputController.vertical.value());
	}

	[Fact]
	public void MouseTurnsBodyAndPitchesCameraWithCursorLocked()
	{
		s.Run("1 mousex=10 mousey=-5");
		// Here mousex 10 gives 20 degrees of yaw and mousey -5 gives 10 degrees of pitch: twice
		// the input, with vertical inverted.
		Assert.Equal(20f, s.player.transform.rotation.eulerAngles.y, .01f);
		Assert.Equal(10f, s.cam.transform.localRotation.eulerAngles.x, .01f);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
	}

	[Fact]
	public void IdleShowsCanvasAndSwaysViewUntilInput()
	{
		// After 240 steps without input the canvas is still hidden, but it shows by step 300, and
		// any key hides it again.
		s.Run("240");
		Assert.False(s.idleCanvas.activeSelf);
		Assert.Equal(Quaternion.identity, s.player.transform.rotation);
		s.Run("60");
		Assert.True(s.idleCanvas.activeSelf);
		Assert.NotEqual(Quaternion.identity, s.player.transform.rotation);
		s.Run("1 w");
		Assert.False(s.idleCanvas.activeSelf);
		Assert.Equal(Vector2.zero, Idle.looking);
	}

	[Fact]
	public void HoldingPaintGrowsBorderAndSwitchesOnce()
	{
		// Twenty steps of mouse1 only grow the border; by step 120 painting starts, and walking
		// input is then ignored.
		s.Run("20 mouse1");
		Assert.False(GameController.painting);
		Assert.True(s.border.sizeDelta.x > 0);
		s.Run("100 mouse1");
		Assert.True(GameController.painting && s.paintCanvas.activeSelf && Cursor.visible);
		Assert.False(s.crosshair.activeSelf);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		s.Run("25 w");
		Assert.Equal(new Vector3(0, 1, 0), At);
		s.Run("switch");
		s.Run("50");
		Assert.False(GameController.painting);
		Assert.Equal(Vector2.zero, s.border.sizeDelta);
	}

	[Fact]
	public void PaintingSlowsClockAndStopsCloudsAndCreatures()
	{
		s.Run("50");
		// Fifty steps bring _pubT to 1, which is .02 per step. While painting, 200 steps add only
		// .4 instead of 4, so the clock runs at a tenth of its speed.
		Assert.Equal(1f, Shader.GetGlobalFloat("_pubT"), .01f);
		s.Run("switch");
		var cloud = s.cloud.transform.position;
		var log = Log(() => s.Run("200"));
		Assert.Equal(1.4f, Shader.GetGlobalFloat("_pubT"), .01f);
		Assert.Equal(cloud, s.cloud.transform.position);
		Assert.DoesNotContain("Stretch", log);
	}

	[Fact]
	public void HeldEscapeOpensMenuAndPlayReturns()
	{
		// Forty steps of escape are too few; by step 60 the menu opens, and walking stays blocked
		// until play.
		s.Run("40 escape");
		Assert.False(s.menu.activeSelf);
		s.Run("20 escape");
		Assert.True(s.menu.activeSelf);
		Assert.Equal("Harbour Town", s.townText.text);
		Vector3 cam = s.cam.transform.position, menu = s.menu.transform.position;
		Assert.True(Vector3.Distance(s.menuCam.transform.position, cam) < Vector3.Distance(menu, cam) / 2);
		s.Run("25 w");
		Assert.Equal(new Vector3(0, 1, 0), At);
		s.Run("play");
		s.Run("25 w");
		Assert.False(s.menu.activeSelf);
		Assert.True(At.z > 1);
	}

	/// <summary>
	/// The typed text is the answer the save dialog reads from standard input. The paint canvas
	/// must be hidden for the shot and shown again within 10 steps.
	/// </summary>
	void Save(string typed)
	{
		Console.SetIn(new StringReader(typed));
		s.Run("1");
		s.Run("switch");
		Log(() => s.Run("screenshot"));
		Assert.False(s.paintCanvas.activeSelf);
		s.Run("10");
		Assert.True(s.paintCanvas.activeSelf);
	}

	[Fact]
	public void ScreenshotSavesPngAtTypedPathAndRemembersFolder()
	{
		var folder = Path.Combine(Host.folder, "shots");
		Directory.CreateDirectory(folder);
		File.Delete(folder + "/mine.png");
		// The newline ends the typed answer. The saved file gets .png added and starts with the
		// PNG signature's first byte.
		Save(folder + "/mine\n");
		Assert.Equal(0x89, File.ReadAllBytes(folder + "/mine.png")[0]);
		Assert.Equal(folder, PlayerPrefs.GetString("PicsFolder"));
	}

	[Fact]
	public void CancelledSaveDialogSavesNothingAndCountsOn()
	{
		// An empty answer is treated as a cancel, so no folder is remembered.
		Save("");
		Assert.False(PlayerPrefs.HasKey("PicsFolder"));
		Assert.Contains("PaintGameScreenShot -1.png", Log(() => s.Run("screenshot")));
	}

	void ControlState(int state)
	{
		s.Run("60 escape");
		s.Run("controls " + state);
		s.Run("play");
	}

	[Fact]
	public void ClickToMoveTogglesWithModesOnlyInControlState1()
	{
		s.Run("switch");
		Assert.False(s.clickToMove.enabled);
		s.Run("switch");
		ControlState(1);
		Assert.True(s.clickToMove.enabled);
		s.Run("switch");
		Assert.False(s.clickToMove.enabled);
	}

	[Fact]
	public void ClickToMoveMarksTaggedGroundAndMovesPlayerThere()
	{
		ControlState(1);
		s.Run("40 mouse0");
		Assert.True(s.marker.activeSelf);
		Assert.Equal(Vector3.zero, s.marker.transform.position);
		s.Run("1");
		// Pitching the camera down moves the next click target past z 1.5; the player then arrives
		// one unit above the marker.
		s.Run("10 mousey=-2");
		s.Run("60 mouse0");
		var marker = s.marker.transform.position;
		Assert.True(marker.z > 1.5f);
		var line = s.marker.GetComponent<LineRenderer>();
		Assert.True(line.GetPosition(20).y > marker.y + 1 && line.GetPosition(0) == marker);
		var log = Log(() => s.Run("30"));
		Assert.Contains("Player: sound Walking", log);
		Assert.Equal(marker + Vector3.up, At);
	}

	[Fact]
	public void RebindingShowsOnSlotAndLoadsAfterRestart()
	{
		s.Run("rebind 2");
		Log(() => s.Run("1 k"));
		Assert.Equal("k", s.labels[2].text);
		s.Run("rebind 3");
		Log(() => s.Run("1 J"));
		// This scene is built without the constructor, so PlayerPrefs survive and both bindings
		// must load from them; J is shown as j.
		s = new Scene();
		s.Run("25 k");
		Assert.Equal("k", s.labels[2].text);
		Assert.Equal("j", s.labels[3].text);
		Assert.True(At.x > 1);
	}

	[Fact]
	public void ClickClosesRebindingPanelWithoutRebinding()
	{
		s.Run("rebind 0");
		Log(() => s.Run("1 mouse0"));
		// The click closes the panel without binding, so z is not saved and vertical keeps w.
		Assert.False(s.panel.activeSelf);
		s.Run("1 z");
		Assert.False(PlayerPrefs.HasKey("Up"));
		Assert.Equal("w", InputController.vertical.pos);
	}

	[Fact]
	public void AmbientObjectsMove()
	{
		var log = Log(() => s.Run("100"));
		var cloud = s.cloud.transform;
		// The cloud reaches about x 14 at step 100 and falls below x 12 by step 300.
		Assert.Equal(14f, cloud.position.x, .1f);
		Assert.Equal(.6f, cloud.localScale.x, .02f);
		s.Run("200");
		Assert.True(cloud.position.x < 12);
		Assert.NotEqual(Quaternion.identity, s.bird.transform.rotation);
		Assert.True(s.ball.transform.position.x > 0 && s.ball.transform.position.z > 0);
		Assert.Contains("Cat: animation Stretch", log);
		Assert.Contains("Cat: sound Meow", log);
		s.Run("1 mousex=30");
		Assert.Equal(s.player.transform.forward.x, s.cat.transform.forward.x, .001f);
	}

	[Fact]
	public void PostEffectsBlitThroughTheirMaterials()
	{
		s.Run("1");
		// Draw writes to an intermediate texture that Draw2 reads, and Entity runs after both.
		var draw = Graphics.blits[0].mat;
		Assert.Equal("Draw", draw.shader.name);
		Assert.Equal(s.cam.GetComponent<Camera>().projectionMatrix.inverse, draw.GetMatrix("_ClipToView"));
		Assert.Equal(1.5f, draw.GetFloat("_Width"));
		Assert.NotNull(draw.GetTexture("_NoiseTex"));
		Assert.Equal("Draw2", Graphics.blits[1].mat.shader.name);
		Assert.NotNull(Graphics.blits[0].destination);
		Assert.Same(Graphics.blits[0].destination, Graphics.blits[1].source);
		Assert.Equal("Entity", Graphics.blits[2].mat.shader.name);
	}

	[Fact]
	public void PrintingWritesCopiesAndRefusesMissingFile()
	{
		var printer = Path.Combine(Host.folder, "printers", "default");
		// Deleting the folder makes file counts start at zero: each successful print adds two
		// files, and a failed one adds none.
		if (Directory.Exists(printer)) Directory.Delete(printer, true);
		Log(() => s.Run("print"));
		Assert.Equal(2, Directory.GetFiles(printer).Length);
		Log(() => s.Run("printpath " + printer + "/page1.png"));
		Assert.Equal(4, Directory.GetFiles(printer).Length);
		Assert.Contains("print error", Log(() => s.Run("printpath nothere.png")));
		Assert.Equal(4, Directory.GetFiles(printer).Length);
	}

	[Fact]
	public void HsvColorKeepsDegreesAndPrints()
	{
		// Hue is given in degrees, so 180 reads back as .5 normalised and .25 is stored as 90.
		var c = new HsvColor(180, .5, 1);
		Assert.Equal(.5f, c.normalizedH);
		c.normalizedH = .25f;
		Assert.Equal("{90.00,0.50,1.00}", c.ToString());
	}
}
