using UnityEngine;

/// <summary>
/// The level's "GUI_CONTROLLER".
/// </summary>
public class GuiControll : MonoBehaviour
{
	public void ReloadCurrentLevel ()
	{
		iTween.Stop ();
		Application.LoadLevel (Application.loadedLevel);
	}
}
