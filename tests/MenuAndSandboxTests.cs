/*
 * Runs the menu and sandbox scenes end to end. Each test loads a scene through Play.Scene and
 * drives it with text commands such as waits, button presses, hovers, key presses and pointer
 * down/up. It then checks object state, UI text, mesh data or PlayerPrefsX values. Some tests set
 * PlayerPrefsX keys or component fields straight after loading, before the first wait lets the
 * scene's scripts run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuAndSandboxTests
{
	/// <summary>
	/// Scene indices handed to Play.Scene; the first test also reloads index 1 through
	/// Application.LoadLevel.
	/// </summary>
	const int Menu = 1, Sandbox = 0;

	[Fact]
	public void OverlayCountsDownToTheNextLifeClosesAndTheLifeComes ()
	{
		Play.Scene (Menu);
		PlayerPrefsX.SetIntArray ("lives", new[] { 3 });
		// With three lives stored, the overlay reads 19:59 one second after opening. The wait for
		// a life is therefore 1200 seconds, and the 1199 further seconds below reach exactly that
		// point.
		Play.Do ("wait 0.1", "press LivesOverlay OpenOverlay", "wait 1");
		Assert.Equal ("19:59", Play.Text ("OverlayTimer"));
		Play.Do ("wait 1199");
		// At 1200 s the overlay has closed and reads 0:00, but the life is only added on the
		// following second.
		Assert.False (Play.Get ("LivesOverlay").activeSelf);
		Assert.Equal ("0:00", Play.Text ("OverlayTimer"));
		Assert.Equal (3, Play.Get<LivesController> ("LivesController").lives);
		Play.Do ("wait 1");
		Assert.Equal (4, Play.Get<LivesController> ("LivesController").lives);
		// Reloading the menu must not leave a second LivesOverlay behind.
		Application.LoadLevel (1);
		Play.Do ("wait 0.1");
		Assert.Single (Engine.Objects.Where (g => g.name == "LivesOverlay"));
	}

	[Fact]
	public void LivesAreTakenAndRefilledOnlyWhileMissing ()
	{
		Play.Scene (Menu);
		LivesController lc = Play.Get<LivesController> ("LivesController");
		// 0.05 minutes makes the refill wait 3 seconds.
		lc.minutesToWait = 0.05f;
		PlayerPrefsX.SetIntArray ("lives", new[] { 5 });
		// With lives full, 2.5 s pass without ts counting anything.
		Play.Do ("wait 2.5");
		Assert.Equal (0, lc.ts);
		// Taking a life stores the lower count and records exactly one loss time.
		lc.TakeLife ();
		Assert.Equal (new[] { 4 }, PlayerPrefsX.GetIntArray ("lives"));
		Assert.Single (PlayerPrefsX.GetStringArray ("lastLost"));
		Play.Do ("wait 3");
		// After 3 s ts reads 3 but the life is not back yet; one second later lives return to 5
		// and addSeconds is cleared.
		Assert.Equal (new[] { 4, 3 }, new[] { lc.lives, lc.ts });
		Play.Do ("wait 1");
		Assert.Equal (new[] { 5, 0 }, PlayerPrefsX.GetIntArray ("lives").Concat (PlayerPrefsX.GetIntArray ("addSeconds")));
	}

	[Fact]
	public void OverlayTextFoldsHoursIntoMinutesAndPadsSeconds ()
	{
		Play.Scene (Menu);
		PlayerPrefsX.SetBool ("waiting", true);
		// Sets up a pending wait directly. 65.5 s ahead shows as 1:05 or 1:04, depending on where
		// the second boundary falls.
		PlayerPrefsX.SetStringArray ("lastLost", new[] { DateTime.Now.ToString () });
		PlayerPrefsX.SetStringArray ("timestamp", new[] { DateTime.Now.AddSeconds (65.5).ToString () });
		Play.Do ("wait 0.1");
		Assert.Matches ("^1:0[45]$", Play.Text ("OverlayTimer"));
		// 3900.5 s is 65 minutes, which must show as 64 or 65 minutes rather than being split into
		// hours.
		PlayerPrefsX.SetStringArray ("timestamp", new[] { DateTime.Now.AddSeconds (3900.5).ToString () });
		Play.Do ("wait 0.1");
		Assert.Matches ("^6[45]:[0-5][0-9]$", Play.Text ("OverlayTimer"));
	}

	[Fact]
	public void CountdownTicksEachSecondAndFillsWithTheElapsedShare ()
	{
		Play.Scene (Menu);
		// The countdown runs four minutes and reads 3:59 after the first second.
		Play.Do ("wait 0.1", "press Countdown StartCountDown", "wait 1");
		Assert.Equal ("3:59", Play.Text ("CountdownText"));
		Assert.Equal (0.1f, Play.Get<Image> ("CountdownFill").fillAmount);
		Play.Do ("wait 119");
		Assert.Equal ("2:00", Play.Text ("CountdownText"));
		// At 120 of 240 seconds the fill is half, compared to three decimals.
		Assert.Equal (0.5f, Play.Get<Image> ("CountdownFill").fillAmount, 3);
		// Running 5 s past the end must leave the text at 0:00.
		Play.Do ("wait 125");
		Assert.Equal ("0:00", Play.Text ("CountdownText"));
	}

	[Fact]
	public void HoverSwapsTheTextColours ()
	{
		Play.Scene (Menu);
		Play.Do ("wait 0.1", "hover PlayText in");
		Assert.Equal (new Color (0.737f, 0.435f, 0.506f), Play.Get<Text> ("PlayText").color);
		Play.Do ("hover PlayText out");
		Assert.Equal (Color.white, Play.Get<Text> ("PlayText").color);
		// Once switched is set, hovering no longer recolours the text.
		Play.Get<eventButton> ("PlayText").switched = true;
		Play.Do ("hover PlayText in");
		Assert.Equal (Color.white, Play.Get<Text> ("PlayText").color);
	}

	[Fact]
	public void TileLightButtonFadesItInAgain ()
	{
		Play.Scene (Sandbox);
		// Holding the pointer at 100,780 fades TileLight out. Releasing and waiting a second
		// brings its alpha back to 1.
		Play.Do ("wait 0.1", "down 100 780");
		Assert.Equal (0, Play.Get<Renderer> ("TileLight").material.color.a, 2);
		Play.Do ("up 100 780", "wait 1");
		Assert.Equal (1, Play.Get<Renderer> ("TileLight").material.color.a);
	}

	[Fact]
	public void ClickExplodesIntoFourPiecesThatFlyOff ()
	{
		Play.Scene (Sandbox);
		// A click at 500,100 hides TestExplosion and leaves four Particle objects, each already
		// moving.
		Play.Do ("wait 0.1", "down 500 100", "up 500 100", "wait 0.5");
		Assert.False (Play.Get ("TestExplosion").activeSelf);
		GameObject[] pieces = Engine.Objects.Where (g => g.name == "Particle").ToArray ();
		Assert.Equal (4, pieces.Length);
		Assert.All (pieces, p => Assert.True (p.rigidbody.velocity.magnitude > 0));
	}

	[Fact]
	public void ArrowKeyPushesTheCubeAlongTheFloor ()
	{
		Play.Scene (Sandbox);
		// One UpArrow press moves the cube about one unit along z within a second, while it stays
		// at height 0.5.
		Play.Do ("wait 0.1", "key UpArrow", "wait 1");
		Vector3 p = Play.Get ("Testjajc").transform.position;
		Assert.InRange (p.z, 0.9f, 1.1f);
		Assert.Equal (0.5f, p.y, 3);
	}

	[Fact]
	public void TimeDifferencePrintsTheSecondsLeftOfTwoMinutes ()
	{
		Play.Scene (Sandbox);
		// The console output must contain a line reading 59 once whitespace is trimmed.
		string printed = Play.Output (() => Play.Do ("wait 0.1"));
		Assert.Contains ("59", printed.Split ('\n').Select (l => l.Trim ()));
	}

	[Fact]
	public void CameraDepthModeIsFilledInOnlyWhenNone ()
	{
		Play.Scene (Sandbox);
		Play.Do ("wait 0.1");
		Assert.Equal (DepthTextureMode.Depth, Play.Get<Camera> ("Main Camera").depthTextureMode);
	}

	[Fact]
	public void MeshColorShadesTheVerticesFromRedAtTheBottomToGreenAtTheTop ()
	{
		Play.Scene (Sandbox);
		Play.Do ("wait 0.1");
		// The four vertex colours come out as two red, then two green.
		Assert.Equal (new[] { Color.red, Color.red, Color.green, Color.green }, Play.Get<MeshFilter> ("MeshColor").sharedMesh.colors);
	}

	[Fact]
	public void UpdateVertsCopiesTheUvAndPaintsTheNewColourEachFrame ()
	{
		Play.Scene (Sandbox);
		Play.Do ("wait 0.1");
		Mesh mesh = Play.Get<MeshFilter> ("UpdateVerts").sharedMesh;
		// uv2 must equal uv and the colours start gray; a changed newColor must appear after the
		// next frame.
		Assert.Equal (mesh.uv, mesh.uv2);
		Assert.Equal (Enumerable.Repeat (Color.gray, 4), mesh.colors);
		Play.Get<UpdateVerts> ("UpdateVerts").newColor = Color.white;
		Play.Do ("wait 0.1");
		Assert.Equal (Enumerable.Repeat (Color.white, 4), mesh.colors);
	}

	[Fact]
	public void ImporterScattersTheGrandchildrenOnceAndClearsTheirMaterial ()
	{
		Play.Scene (Sandbox);
		Play.Do ("wait 0.1");
		// Every Piece has its material cleared and is moved off the origin but within 50 units,
		// while Group0 stays at zero.
		Assert.All (Engine.Objects.Where (g => g.name.StartsWith ("Piece")), g => Assert.Null (g.renderer.material));
		Vector3[] pieces = Engine.Objects.Where (g => g.name.StartsWith ("Piece")).Select (g => g.transform.position).ToArray ();
		Assert.All (pieces, p => Assert.InRange (p.magnitude, 0.0001f, 50));
		Assert.Equal (Vector3.zero, Play.Get ("Group0").transform.position);
		// A further frame must leave the positions unchanged, so the scatter happens only once.
		Play.Do ("wait 0.1");
		Assert.Equal (pieces, Engine.Objects.Where (g => g.name.StartsWith ("Piece")).Select (g => g.transform.position));
	}
}
