using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's popup ("PopUp"). SetUpState writes the state's title and numbers on its Texts.
/// </summary>
public class PopupController : MonoBehaviour
{
	public bool tweenRunning = false;
	public Text titleText;
	public Text infoText;

	public void SetUpState (string state, int level, int moves, int stars)
	{
		if (state == "levelStart") {
			titleText.text = "LEVEL " + level;
			infoText.text = moves + " MOVES";
		} else if (state == "win") {
			titleText.text = "LEVEL " + level + " COMPLETE";
			infoText.text = stars + " STARS";
		} else if (state == "loose") {
			titleText.text = "LEVEL " + level + " FAILED";
			infoText.text = "YOU LOST A LIFE";
		} else if (state == "nomoremoves") {
			titleText.text = "NO MORE MOVES";
			infoText.text = "LEVEL " + level;
		}
	}
}
