using UnityEngine;

/// <summary>
/// The menu's "Canvas". minutsToLife is the wait for one life that the lives overlay starts with.
/// </summary>
public class MainMenuController : MonoBehaviour
{
	public float minutsToLife = 20;
}
