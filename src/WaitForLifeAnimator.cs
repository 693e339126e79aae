/*
 * Shows a countdown to the next life as an image fill and an m:ss timer, kept in one instance
 * across scenes. Each frame it counts down either to a saved timestamp while the persisted waiting
 * flag is set, or from the LivesController's elapsed seconds after OpenOverlay; reaching zero or
 * pressing Escape closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System;

public class WaitForLifeAnimator : MonoBehaviour {
	public GameObject closeImage;
	public Text timer;
	public Image _filler;
	private MainMenuController _mc;
	public GameObject _buy_btn;
	public GameObject overlay_btn;
	private float waitPeriod;
	private static WaitForLifeAnimator Instance;
	private float timeToWait;
	public bool showOverlay;
	private LivesController _lc;

	/// <summary>
	/// Keeps the first instance alive across scene loads and destroys any later copy at once,
	/// before its Start runs.
	/// </summary>
	void Awake() {
		if (Instance) {
			DestroyImmediate(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		_mc = GameObject.Find ("Canvas").GetComponent<MainMenuController>();
		waitPeriod = _mc.minutsToLife;

		if (GameObject.Find ("LivesController") != null) {
			timeToWait = GameObject.Find ("LivesController").GetComponent<LivesController> ().GetTimeToWait ();
			_lc = GameObject.Find ("LivesController").GetComponent<LivesController> ();
			waitPeriod = timeToWait;
		}
	}

	void Update(){
		if (PlayerPrefsX.GetBool ("waiting")) {
			
			DateTime lastLive =  DateTime.Parse(PlayerPrefsX.GetStringArray ("lastLost") [0]);
			DateTime timeToLive =  DateTime.Parse(PlayerPrefsX.GetStringArray ("timestamp") [0]);

			if (GameObject.Find ("LivesController") != null) {
				timeToWait = GameObject.Find ("LivesController").GetComponent<LivesController> ().GetTimeToWait ();
				waitPeriod = timeToWait;
			}

			// Fill is the elapsed share of the wait, floored at 0.1: with 30 minutes and 900
			// seconds left, 1 - 900/1800 = 0.5.
			TimeSpan ts = timeToLive - DateTime.Now;
			float percentage = 1 -( (float)ts.TotalSeconds / (timeToWait*60));
			if (percentage < 0.1f) {
				percentage = 0.1f;
			}
			_filler.fillAmount = percentage;
			string minute = ((int)ts.TotalMinutes).ToString();
			string second = ts.Seconds.ToString();
			if (second.Length == 1) {
				second = "0" + second;
			}
			timer.text = minute + ":" + second;

			if((int)ts.TotalSeconds <= 0){
				CloseOverlay ();
			}
		}

		if (showOverlay) {

			timeToWait = GameObject.Find ("LivesController").GetComponent<LivesController> ().GetTimeToWait ();
			// Remaining time is the wait in minutes less the controller's elapsed seconds: 20
			// minutes and ts 300 give 15:00 and a fill of 300/1200 = 0.25.
			DateTime differencesTimer = new DateTime().AddMinutes (timeToWait);
			DateTime currentTimer = new DateTime().AddSeconds (_lc.ts);
			TimeSpan ts = differencesTimer - currentTimer;

			if (GameObject.Find ("LivesController") != null) {
				timeToWait = GameObject.Find ("LivesController").GetComponent<LivesController> ().GetTimeToWait ();
				waitPeriod = timeToWait;
			}

			float percentage = _lc.ts / (timeToWait*60);
			if (percentage < 0.1f) {
				percentage = 0.1f;
			}
			_filler.fillAmount = percentage;
			string minute = ((int)ts.TotalMinutes).ToString();
			string second = ts.Seconds.ToString();
			if (second.Length == 1) {
				second = "0" + second;
			}
			timer.text = minute + ":" + second;

			if ((int)ts.TotalSeconds <= 0) {
				print (ts);
				CloseOverlay ();
			}

			if (Input.GetKeyUp (KeyCode.Escape)) {
				CloseOverlay ();	
				return;
			}
		}
	}

	/// <summary>
	/// Shows the overlay only while fewer than five lives are held, hiding the buy button and
	/// showing the overlay button.
	/// </summary>
	public void OpenOverlay(){
		_lc = GameObject.Find ("LivesController").GetComponent<LivesController> ();

		if (_lc.lives < 5) {
			showOverlay = true;
			_buy_btn.SetActive (false);
			overlay_btn.SetActive (true);
			this.gameObject.SetActive (true);
		} else {
			Debug.Log ("LIVES ARE FULL");
		}

	}

	/// <summary>
	/// Clears the persisted waiting flag and cancels local notification 1 before hiding the
	/// overlay.
	/// </summary>
	public void CloseOverlay(){
		PlayerPrefsX.SetBool ("waiting", false);
		LocalNotification.CancelNotification(1);
		showOverlay = false;
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Counts minutes between two times within working hours of 07:00 to 19:00, Monday to Friday,
	/// swapping reversed arguments first.
	/// </summary>
	private static int WorkPeriodMinuteDifference(DateTime start, DateTime end)
	{
		if (start > end)
			return WorkPeriodMinuteDifference(end, start);

		// Day numbers 0 and 6 (Sunday, Saturday) give a zero remainder, so weekend times move to
		// the next midnight.
		while ((int)start.DayOfWeek % (int)DayOfWeek.Saturday == 0)
			start = start.Add(new TimeSpan(1, 0, 0, 0)).Date;
		while ((int)end.DayOfWeek % (int)DayOfWeek.Saturday == 0)
			end = end.Add(new TimeSpan(1, 0, 0, 0)).Date;

		if (start.TimeOfDay.Hours < 7)
			start = new DateTime(start.Year, start.Month, start.Day, 7, 0, 0);
		else if (start.TimeOfDay.Hours > 19)
			start = new DateTime(start.Year, start.Month, start.Day, 19, 0, 0);

		if (end.TimeOfDay.Hours < 7)
			end = new DateTime(end.Year, end.Month, end.Day, 7, 0, 0);
		else if (end.TimeOfDay.Hours > 19)
			end = new DateTime(end.Year, end.Month, end.Day, 19, 0, 0);

		var diffTimeSpan = end - start;
		int weeks = diffTimeSpan.Days / 7;
		int days = diffTimeSpan.Days % 7;

		// Whole weeks count five 12-hour days; an end weekday before the start one means a weekend
		// was crossed, so two days come off.
		if (end.DayOfWeek < start.DayOfWeek)
			days -= 2;

		return weeks * 5 * 12 * 60 + days * 12 * 60 + diffTimeSpan.Hours * 60 + diffTimeSpan.Minutes;
	}
}
