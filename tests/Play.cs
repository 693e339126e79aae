/*
 * Wraps the shared static engine for tests. Scene resets the engine and installs Scenes.Build
 * before loading, and Do passes each space-split command to Program.Run. The getters find objects
 * by name in Engine.Objects. Because every test uses this one engine, the assembly attribute turns
 * off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Drives the example's scenes through its own input commands.</summary>
static class Play
{
	public static void Scene (int n)
	{
		Engine.Reset ();
		Application.sceneBuilder = Scenes.Build;
		Engine.Load (n);
	}

	public static void Do (params string[] commands)
	{
		foreach (string c in commands)
			Program.Run (c.Split (' '));
	}

	public static GameObject Get (string name)
	{
		// First throws when no object has the name, so a missing object fails the test.
		return Engine.Objects.First (g => g.name == name);
	}

	public static T Get<T> (string name)
	{
		return Get (name).GetComponent<T> ();
	}

	/// <summary>"X Y": where the object's collider stands on the screen.</summary>
	public static string At (string name)
	{
		GameObject go = Get (name);
		// Converts the collider's local centre to world space, then projects it through the main
		// camera.
		Vector3 p = Camera.main.WorldToScreenPoint (go.transform.TransformPoint (go.GetComponent<Collider> ().center));
		return Math.Round (p.x) + " " + Math.Round (p.y);
	}

	public static float Angle (string name)
	{
		// Rounding before % 360 folds a value such as 359.6 to 0.
		return (float)Math.Round (Get (name).transform.localEulerAngles.y) % 360;
	}

	public static string Text (string name)
	{
		return Get<Text> (name).text;
	}

	public static string Output (Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter ();
		Console.SetOut (w);
		try {
			action ();
		} finally {
			// Restores the previous writer even when the action throws.
			Console.SetOut (old);
		}
		return w.ToString ();
	}
}
