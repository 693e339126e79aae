using UnityEngine;
using UnityEngine.UI;

public class WaitForLife : MonoBehaviour
{

	public Text timeRemaining;
	private int timeleft;
	public Image fillImage;
	// Use this for initialization
	void Start ()
	{
		// 240 seconds matches the "4:00" label. Fill starts at its 0.1 floor.
		timeleft = 240;
		timeRemaining.text = "4:00";
		fillImage.fillAmount = 0.1f;
	}

	//Start the countdown
	public void StartCountDown()
	{
		print ("ok start countdown");

		// Ticks first after one second, then every second. Each extra call adds another tick per
		// second.
		InvokeRepeating ("DecreaseTimeLeft", 1, 1);
	}

	//decrements the time remaining by 1 second
	private void DecreaseTimeLeft()
	{
		timeleft --;
		timeRemaining.text = ((Mathf.Floor (timeleft / 60)).ToString () + ":" + (timeleft % 60).ToString ("00"));

		// Fill is the elapsed fraction. It stays at 0.1 until timeleft drops below 216. At 120
		// left it is 0.5.
		float amt = 1 - ((float)timeleft/240);
		if (amt > 0.1f)
		{
		fillImage.fillAmount = amt;
	}
		// The countdown ends at 0:00.
		if (timeleft <= 0)
		{
			CancelInvoke ("DecreaseTimeLeft");
		}
}
}
