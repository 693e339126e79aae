using UnityEngine;

/// <summary>
/// The ball. MonolithController keeps the ring it rides in and the splat flag here.
/// </summary>
public class Ball : MonoBehaviour
{
	public int currentNivo;
	public bool initSplat;
}
