using UnityEngine;
using System;

public class TimeDifference : MonoBehaviour
{

	private System.DateTime startTime;
	private TimeSpan futureTime;
	// Use this for initialization
	void Start ()
	{
		startTime = System.DateTime.Now;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Time left in a two-minute window from Start.
		futureTime = startTime.AddMinutes(2) - System.DateTime.Now;
		// Seconds is only the seconds part, 0 to 59, and goes negative after two minutes.
		print (futureTime.Seconds);
	}
}
