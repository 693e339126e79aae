using UnityEngine;

/// <summary>
/// One ring of the monolith. MonolithController fills in the fields and calls SetUpShader.
/// </summary>
public class Nivo : MonoBehaviour
{
	public bool ignoreMouse = false;
	public int colorIndex;
	public int nivoIndex;
	public Color baseColor;
	public Color toColor;

	/// <summary>
	/// Colours the ring from baseColor toward toColor by its place among count rings: the top ring
	/// gets baseColor, each ring below a step closer to toColor.
	/// </summary>
	public void SetUpShader (float count)
	{
		renderer.material.color = Color.Lerp (baseColor, toColor, nivoIndex / count);
	}
}
