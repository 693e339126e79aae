/*
 * xUnit tests that play a level scene through Play script commands (pointer down, move and up at
 * screen pixels, waits, key presses and "press" sends to the monolith) and then check ring angles,
 * popup texts, the ball's height and saved prefs. Each test loads a fresh scene through Level and
 * gets its MonolithController. Some tests change fields on that controller before the first wait,
 * so the changes are in place when the start and shuffle run. Others call its methods directly
 * after the waits.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The level (build index 2, level 1): after "wait 3" the shuffle is over and the ball rests
/// in ring 0 on ring 1's block.</summary>
public class LevelTests
{
	/// <summary>
	/// Presses at 569,487, drags 309 pixels left in two steps, holds half a second and releases,
	/// then gives the ring two seconds to settle. DragPastHalfAQuarterSnapsToTheNextAndCountsAMove
	/// shows that this leaves nivo1 at 90 degrees and spends one of the 10 moves.
	/// </summary>
	static readonly string[] TurnRing1 = { "down 569 487", "move 420 487", "move 260 487", "wait 0.5", "up 260 487", "wait 2" };

	/// <summary>
	/// Index 2 is the level scene; DraggingTheViewSnapsItToAQuarterAndClearsTheHint loads 4
	/// instead.
	/// </summary>
	static MonolithController Level (int index = 2)
	{
		Play.Scene (index);
		return Play.Get<MonolithController> ("monolith");
	}

	/// <summary>
	/// Read anew on each use, so each assertion sees the ball's current world height.
	/// </summary>
	static float BallY { get { return Play.Get ("ball").transform.position.y; } }

	[Fact]
	public void FirstStartShufflesToTheTargetAnglesColoursTheRingsAndGivesFiveLives ()
	{
		MonolithController mc = Level ();
		Play.Do ("wait 3");
		Assert.Equal (new[] { 90f, 0, 0, 90, 0 }, Enumerable.Range (0, 5).Select (i => Play.Angle ("nivo" + i)));
		Nivo ring = Play.Get<Nivo> ("nivo1");
		Assert.Equal (mc.colorz [1], ring.baseColor);
		Assert.Equal (Color.Lerp (ring.baseColor, ring.toColor, 0.2f), Play.Get<Renderer> ("nivo1").material.color);
		// The lives are kept as a one-element int array.
		Assert.Equal (new[] { 5 }, PlayerPrefsX.GetIntArray ("lives"));
		Assert.False (Play.Get ("PopUp").activeSelf);
		Assert.InRange (BallY, 4.3f, 4.45f);
	}

	[Fact]
	public void ShuffleSpinsTheRingsBackToTheirTargetsAndPutsTheBallBackOnTop ()
	{
		Level ();
		Play.Do ("wait 3");
		Play.Do (TurnRing1);
		Play.Do ("press monolith Shufle", "wait 1");
		// One second into the shuffle the rings are still turning, so nivo2 is not yet back at 0;
		// three seconds more bring it there.
		Assert.NotEqual (0, Play.Angle ("nivo2"));
		Play.Do ("wait 3");
		Assert.Equal (0, Play.Angle ("nivo1"));
		Assert.Equal (0, Play.Angle ("nivo2"));
		Assert.InRange (BallY, 4.3f, 4.45f);
	}

	[Fact]
	public void DragPastHalfAQuarterSnapsToTheNextAndCountsAMove ()
	{
		Level ();
		Play.Do ("wait 3");
		Play.Do (TurnRing1);
		Assert.Equal (90, Play.Angle ("nivo1"));
		Assert.Equal ("9", Play.Text ("MovesLeft_text"));
		// One unit below the resting range 4.3 to 4.45, because the ball has dropped a ring.
		Assert.InRange (BallY, 3.3f, 3.45f);
	}

	[Fact]
	public void DragThatSpringsBackCostsNoMove ()
	{
		Level ();
		// An 89-pixel drag with a half-second hold springs back, so the ring stays at 0 and the
		// count stays at 10.
		Play.Do ("wait 3", "down 569 487", "move 520 487", "move 480 487", "wait 0.5", "up 480 487", "wait 2");
		Assert.Equal (0, Play.Angle ("nivo1"));
		Assert.Equal ("10", Play.Text ("MovesLeft_text"));
	}

	[Fact]
	public void QuickStrokeSwipesTheRingAQuarter ()
	{
		Level ();
		// A 100-pixel stroke with no hold between down and up counts as a swipe and turns the ring
		// a quarter.
		Play.Do ("wait 3", "down 569 487", "move 469 487", "up 469 487", "wait 1");
		Assert.Equal (90, Play.Angle ("nivo1"));
		Assert.Equal ("9", Play.Text ("MovesLeft_text"));
	}

	[Fact]
	public void LeftSwipeFrom270TurnsToZeroAndCountsAMove ()
	{
		// Set before the first wait, so the shuffle turns nivo1 to 270. Play.At gives its screen
		// position as "x y", and the swipe starts there.
		Level ().targetRotations [1] = 270;
		Play.Do ("wait 3");
		string [] at = Play.At ("nivo1").Split (' ');
		int x = int.Parse (at [0]);
		Play.Do ("down " + x + " " + at [1], "move " + (x - 100) + " " + at [1], "up " + (x - 100) + " " + at [1], "wait 1");
		Assert.Equal (0, Play.Angle ("nivo1"));
		Assert.Equal ("9", Play.Text ("MovesLeft_text"));
	}

	[Fact]
	public void BallOutOfTheBottomWinsWithStarsAndSavesTheLevel ()
	{
		MonolithController mc = Level ();
		Play.Do ("wait 3");
		Play.Do (TurnRing1);
		// Two more left swipes, at heights 417 and 279, let the ball out. Level 1 is then saved as
		// current_level 0.
		Play.Do ("down 569 417", "move 469 417", "up 469 417", "wait 2", "down 569 279", "move 469 279", "up 469 279", "wait 2");
		Assert.True (mc.won);
		Assert.Equal ("LEVEL 1 COMPLETE", Play.Text ("PopupTitle"));
		Assert.Equal ("3 STARS", Play.Text ("PopupInfo"));
		Assert.Equal (0, PlayerPrefs.GetInt ("current_level", -1));
	}

	[Fact]
	public void StarsFollowTheThresholdsWhichArePulledDownWhenMovesAreFew ()
	{
		MonolithController mc = Level ();
		Play.Do ("wait 0.1");
		// Pairs of moves left and expected stars: 1 gives 1, 2 gives 2, 3 gives 2 and 4 gives 3.
		foreach (int[] c in new[] { new[] { 1, 1 }, new[] { 2, 2 }, new[] { 3, 2 }, new[] { 4, 3 } }) {
			mc.movesLeft = c [0];
			mc.WinGame ();
			Assert.Equal (c [1] + " STARS", Play.Text ("PopupInfo"));
		}
		mc = Level ();
		// Set before the start runs, so the thresholds are computed from 3 moves and become 2 and
		// 3. Then 2 moves left earns 1 star where it earned 2 above.
		mc.movesLeft = 3;
		Play.Do ("wait 0.1");
		Assert.Equal (new[] { 2, 3 }, new[] { mc.oneStarTresshold, mc.twoStarTresshold });
		mc.movesLeft = 2;
		mc.WinGame ();
		Assert.Equal ("1 STARS", Play.Text ("PopupInfo"));
	}

	[Fact]
	public void OutOfMovesShowsTheNoMoreMovesPopupAndKeepsTheLives ()
	{
		MonolithController mc = Level ();
		// The single move of TurnRing1 uses the last move up; the popup shows, but no life is
		// taken.
		mc.movesLeft = 1;
		Play.Do ("wait 3");
		Play.Do (TurnRing1);
		Assert.Equal ("NO MORE MOVES", Play.Text ("PopupTitle"));
		Assert.False (mc.GameOn);
		Assert.Equal (5, Play.Get<LivesController> ("LivesController").lives);
	}

	[Fact]
	public void AdditionalMovesGiveFiveMoreAndResumeTheGame ()
	{
		MonolithController mc = Level ();
		Play.Do ("wait 3");
		mc.LooseGame (1);
		Play.Do ("press monolith AdditionalMoves");
		Assert.True (mc.GameOn);
		Assert.True (Play.Get<Ball> ("ball").enabled);
		// Five added to the level's 10 with no move made gives 15.
		Assert.Equal ("15", Play.Text ("MovesLeft_text"));
	}

	[Fact]
	public void LosingTheLastLifeStoresTheRefillTimeAndLoadsTheMenu ()
	{
		Level ();
		Play.Do ("wait 3", "press monolith LooseGame", "wait 1");
		// 0.8 is four of five lives, checked to three decimals.
		Assert.Equal (0.8f, Play.Get<UnityEngine.UI.Image> ("LivesFill").fillAmount, 3);
		Assert.Equal ("YOU LOST A LIFE", Play.Text ("PopupInfo"));
		Assert.Equal (2, Application.loadedLevel);
		// Four more losses spend the remaining lives. Then menu scene 1 loads, and the refill
		// timestamp lies between 19 and 20 minutes ahead.
		for (int i = 0; i < 4; i++)
			Play.Do ("press monolith LooseGame", "wait 1");
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal (new[] { 0 }, PlayerPrefsX.GetIntArray ("lives"));
		Assert.True (PlayerPrefsX.GetBool ("waiting"));
		TimeSpan left = DateTime.Parse (PlayerPrefsX.GetStringArray ("timestamp") [0]) - DateTime.Now;
		Assert.InRange (left.TotalMinutes, 19, 20);
	}

	[Fact]
	public void SettingsSlideInWhilePausedAndOutAgain ()
	{
		Level ();
		Play.Do ("wait 3", "press monolith GoSettings", "wait 0.1");
		Assert.Equal (0, Time.timeScale);
		// After 0.1 s the panel is still sliding, somewhere between 1 and 639 in local x.
		Assert.InRange (Play.Get ("SETTINGS").transform.localPosition.x, 1, 639);
		Play.Do ("wait 0.2", "press monolith CloseSettings", "wait 0.3");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Play.Get ("SETTINGS").activeSelf);
		// With the stub's 1000-pixel screen, this is 500.
		Assert.Equal (Screen.width / 2, Play.Get ("SETTINGS").transform.position.x);
		Assert.Contains ("set send feedback for droid", Play.Output (() => Play.Do ("press monolith WriteFeedback")));
	}

	[Fact]
	public void EscapeAndReplayReloadTheLevelWithTheStartPopup ()
	{
		Level ();
		Play.Do ("wait 3");
		Play.Do (TurnRing1);
		Play.Do ("key Escape", "wait 0.1");
		Assert.Equal ("LEVEL 1", Play.Text ("PopupTitle"));
		Assert.Equal ("10 MOVES", Play.Text ("PopupInfo"));
		Play.Do ("press monolith Replay", "wait 0.1");
		Assert.Equal (0, Play.Angle ("nivo1"));
		Assert.True (Play.Get ("PopUp").activeSelf);
	}

	[Fact]
	public void DraggingTheViewSnapsItToAQuarterAndClearsTheHint ()
	{
		Level (4);
		// Set before the wait so that the start sees the hint flag and enables the rotate
		// Animator.
		PlayerPrefsX.SetBool ("RotateTripping", true);
		Play.Do ("wait 3");
		Assert.True (Play.Get<Animator> ("rotate").enabled);
		// A 400-pixel drag to the right turns camPivot a quarter.
		Play.Do ("down 500 150", "move 700 150", "move 900 150", "up 900 150", "wait 2");
		Assert.Equal (90, Play.Angle ("camPivot"));
		Assert.False (PlayerPrefsX.GetBool ("RotateTripping"));
		Assert.False (Play.Get<Animator> ("rotate").enabled);
	}

	[Fact]
	public void SwipeRangesOfEachStartAngleAndNearestAngleNear360 ()
	{
		MonolithController mc = Level ();
		Play.Do ("wait 0.1");
		// GetAngleDifference is not public, so it is reached by reflection. Its result is a
		// fraction of a turn, and multiplying by 360 gives degrees: a Right swipe from 0 at 300
		// gives -30, and from 0 at 200 gives 0.
		MethodInfo diff = typeof(MonolithController).GetMethod ("GetAngleDifference", BindingFlags.Instance | BindingFlags.NonPublic);
		Func<string, float, float, float> degrees = (dir, start, angle) => (float)diff.Invoke (mc, new object[] { dir, start, angle }) * 360;
		Assert.Equal (-30, degrees ("Right", 0, 300), 3);
		Assert.Equal (0, degrees ("Right", 0, 200));
		Assert.Equal (-20, degrees ("Right", 270, 200), 3);
		Assert.Equal (0, degrees ("Right", 270, 280));
		Assert.Equal (-10, degrees ("Right", 180, 100), 3);
		Assert.Equal (-30, degrees ("Right", 90, 30), 3);
		Assert.Equal (60, degrees ("Left", 0, 30), 3);
		Assert.Equal (0, degrees ("Left", 0, 100));
		Assert.Equal (60, degrees ("Left", 90, 120), 3);
		Assert.Equal (70, degrees ("Left", 180, 200), 3);
		Assert.Equal (60, degrees ("Left", 270, 300), 3);
		Assert.Equal (0, degrees ("Left", 270, 200));
		// Angles snap to the nearest multiple of 90: 350 gives 360 rather than 0, 45 rounds down
		// to 0, and 46 rounds up to 90.
		Assert.Equal (360, mc.GetNearestAngle (new Vector3 (0, 350, 0)));
		Assert.Equal (0, mc.GetNearestAngle (new Vector3 (0, 45, 0)));
		Assert.Equal (90, mc.GetNearestAngle (new Vector3 (0, 46, 0)));
	}
}
