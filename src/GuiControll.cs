using UnityEngine;

/// <summary>
/// The level's "GUI_CONTROLLER".
/// </summary>
public class GuiControll : MonoBehaviour
{
	public void ReloadCurrentLevel ()
	{
		Application.LoadLevel (Application.loadedLevel);
	}
}
