// The host's part: builds a scene, runs frames of 1/50 s and reads input commands, one a line.
// dotnet run --project example -- [level|menu|sandbox]; the commands are listed in README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static void Main (string[] args)
	{
		// Invariant culture makes float.Parse accept "1.5" and prints vectors and "F1" or "F2"
		// numbers with a dot on any machine; under a comma-decimal locale "move 1.5 2" would not
		// parse.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		string scene = args.Length > 0 ? args [0] : "level";
		Application.sceneBuilder = Scenes.Build;
		// Build index from the first argument: "sandbox" gives 0, "menu" gives 1, and "level" or
		// any other word gives 2, the first level.
		Engine.Load (scene == "sandbox" ? 0 : scene == "menu" ? 1 : 2);
		// One frame runs before the first command, so Awake and Start have run on the new scene.
		Engine.Frame ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			// With piped input each command is echoed, so a transcript shows it above its output.
			if (Console.IsInputRedirected)
				Console.WriteLine ("> " + line);
			try {
				Run (line.Split (' ', StringSplitOptions.RemoveEmptyEntries));
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine ("? " + e.Message);
			}
		}
	}

	/// <summary>One command; each but show runs at least one frame.</summary>
	public static void Run (string[] w)
	{
		if (w.Length == 0)
			return;
		switch (w [0]) {
		case "down":
		case "move":
		case "up":
			Input.SetPointer (float.Parse (w [1]), float.Parse (w [2]), w [0] != "up");
			Engine.Frame ();
			break;
		case "key":
			KeyCode key = Enum.Parse<KeyCode> (w [1]);
			Input.SetKey (key, true);
			Engine.Frame ();
			Input.SetKey (key, false);
			Engine.Frame ();
			break;
		case "wait":
			// Seconds become frames of 1/50 s, rounded: "wait 0.3" runs 15 frames, and a value
			// that rounds to zero or below runs none.
			for (int i = (int)Math.Round (float.Parse (w [1]) * 50); i > 0; i--)
				Engine.Frame ();
			break;
		case "press":
			Find (w [1]).SendMessage (w [2]);
			Engine.Frame ();
			break;
		case "hover":
			// Any word but "in" sends the exit event.
			if (w [2] == "in")
				Find (w [1]).GetComponent<IPointerEnterHandler> ().OnPointerEnter (new PointerEventData ());
			else
				Find (w [1]).GetComponent<IPointerExitHandler> ().OnPointerExit (new PointerEventData ());
			Engine.Frame ();
			break;
		case "show":
			foreach (GameObject go in Engine.Objects.Where (g => g.activeInHierarchy))
				Console.WriteLine (Describe (go));
			break;
		default:
			Console.WriteLine ("? down|move|up X Y, key NAME, wait SECONDS, press OBJECT METHOD, hover OBJECT in|out, show");
			break;
		}
	}

	/// <summary>Any object of the scene by name, active or not.</summary>
	static GameObject Find (string name)
	{
		// Objects come in creation order, so when names repeat, the first one made wins.
		GameObject go = Engine.Objects.FirstOrDefault (g => g.name == name);
		if (go is null)
			throw new ArgumentException ("no object " + name);
		return go;
	}

	public static string Describe (GameObject go)
	{
		List<string> parts = new List<string> { go.name, "at " + go.transform.position, "y " + go.transform.localEulerAngles.y.ToString ("F1") };
		Text text = go.GetComponent<Text> ();
		Image image = go.GetComponent<Image> ();
		Renderer renderer = go.GetComponent<Renderer> ();
		Collider collider = go.GetComponent<Collider> ();
		MeshFilter filter = go.GetComponent<MeshFilter> ();
		Camera cam = go.GetComponent<Camera> ();
		// Each test uses the engine objects' implicit bool, which is false for a missing or
		// destroyed component.
		if (text)
			parts.Add ("text \"" + text.text + "\" " + text.color);
		if (image)
			parts.Add ("fill " + image.fillAmount.ToString ("F2"));
		if (renderer)
			parts.Add (renderer.material ? "colour " + renderer.material.color : "no material");
		// Projects the collider's centre to screen pixels, which is the point a down or move
		// command must give to hit this object.
		if (collider && Camera.main) {
			Vector3 s = Camera.main.WorldToScreenPoint (go.transform.TransformPoint (collider.center));
			parts.Add (string.Format ("screen ({0:F0}, {1:F0})", s.x, s.y));
		}
		if (filter && filter.sharedMesh.colors.Length > 0)
			parts.Add ("vertex colour " + filter.sharedMesh.colors [0]);
		if (cam)
			parts.Add ("depth " + cam.depthTextureMode);
		LivesController lives = go.GetComponent<LivesController> ();
		if (lives)
			parts.Add ("lives " + lives.lives + ", ts " + lives.ts);
		return string.Join (", ", parts);
	}
}
