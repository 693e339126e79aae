// Replacement for the HSBColor script (an outside community script), written for this project:
// hue, saturation and brightness in 0 to 1, converted to and from Color.
using System;
using UnityEngine;

public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor (float h, float s, float b, float a = 1)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public static HSBColor FromColor (Color c)
	{
		float max = Math.Max (c.r, Math.Max (c.g, c.b)), min = Math.Min (c.r, Math.Min (c.g, c.b)), d = max - min;
		float h = d == 0 ? 0 : max == c.r ? (c.g - c.b) / d : max == c.g ? 2 + (c.b - c.r) / d : 4 + (c.r - c.g) / d;
		return new HSBColor ((h / 6 + 1) % 1, max == 0 ? 0 : d / max, max, c.a);
	}

	/// <summary>Hue wraps around; saturation and brightness are held to 0 to 1.</summary>
	public static Color ToColor (HSBColor hsb)
	{
		float s = Math.Clamp (hsb.s, 0, 1), v = Math.Clamp (hsb.b, 0, 1);
		float h = (hsb.h - MathF.Floor (hsb.h)) * 6;
		Func<float, float> channel = n => {
			float k = (n + h) % 6;
			return v - v * s * Math.Clamp (Math.Min (k, 4 - k), 0, 1);
		};
		return new Color (channel (5), channel (3), channel (1), hsb.a);
	}
}
