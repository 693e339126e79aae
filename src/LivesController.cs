using UnityEngine;
using System;

/// <summary>
/// Lives, 0 to 5, kept in PlayerPrefsX "lives". While lives are missing, GiveLife counts ts once a
/// second, kept in "addSeconds", and gives a life each GetTimeToWait () minutes.
/// </summary>
public class LivesController : MonoBehaviour
{
	public int lives = 5;
	public int ts = 0;
	public float minutesToWait = 20;

	void Start ()
	{
		int[] savedLives = PlayerPrefsX.GetIntArray ("lives");
		int[] savedSeconds = PlayerPrefsX.GetIntArray ("addSeconds");
		if (savedLives.Length > 0) {
			lives = savedLives [0];
		}
		if (savedSeconds.Length > 0) {
			ts = savedSeconds [0];
		}
		Save ();
		InvokeRepeating ("GiveLife", 1, 1);
	}

	public float GetTimeToWait ()
	{
		return minutesToWait;
	}

	public void TakeLife ()
	{
		if (lives > 0) {
			lives--;
		}
		Save ();
		PlayerPrefsX.SetStringArray ("lastLost", new string[]{ DateTime.Now.ToString () });
	}

	/// <summary>
	/// ts stays at the full wait for one tick before the life is given, so a countdown read from
	/// it reaches zero.
	/// </summary>
	void GiveLife ()
	{
		if (lives >= 5) {
			ts = 0;
		} else if (ts >= GetTimeToWait () * 60) {
			lives++;
			ts = 0;
		} else {
			ts++;
		}
		Save ();
	}

	void Save ()
	{
		PlayerPrefsX.SetIntArray ("lives", new int[]{ lives });
		PlayerPrefsX.SetIntArray ("addSeconds", new int[]{ ts });
	}
}
