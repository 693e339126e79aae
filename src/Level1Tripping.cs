using UnityEngine;

/// <summary>
/// Level 1's hint ("AlphaController"). Every snap calls FadeIn; the hint fades in on the first.
/// </summary>
public class Level1Tripping : MonoBehaviour
{
	private bool shown = false;

	public void FadeIn ()
	{
		if (!shown) {
			shown = true;
			iTween.FadeFrom (gameObject, iTween.Hash ("alpha", 0f, "time", 1f));
		}
	}
}
