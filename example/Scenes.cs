// The host's part: the scenes, built in code as the scene files would hold them.
// Build index 0 is the sandbox, 1 the menu, 2 and up the level (shown as level index - 1).
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Rings sit on this layer; the controller's checkLayer below is its bit mask, 1 &lt;&lt; 8 =
	/// 256.
	/// </summary>
	public const int RingLayer = 8;

	/// <summary>
	/// Set as Application.sceneBuilder by the host and called with the build index; every index but
	/// 0 and 1, negative ones too, builds the level and passes n on.
	/// </summary>
	public static void Build (int n)
	{
		if (n == 0)
			Sandbox ();
		else if (n == 1)
			Menu ();
		else
			Level (n);
	}

	/// <summary>
	/// The parent is set before localPosition because setting a parent keeps the world position; in
	/// this order the given position ends up as an offset from the parent.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, Vector3 position = default (Vector3))
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent ? parent.transform : null;
		go.transform.localPosition = position;
		return go;
	}

	static Text MakeText (string name, GameObject parent)
	{
		return Make (name, parent).AddComponent<Text> ();
	}

	static Image MakeImage (string name, GameObject parent)
	{
		return Make (name, parent).AddComponent<Image> ();
	}

	/// <summary>Five rings, one above the other (ring 0 on top, from y 4 to 5). Each ring's collider is a
	/// block on its top, off the axis, that holds the ball in the ring above when it stands under it. The
	/// ball stands at x 1, z 0, where a ring's block is at angle 0; it wins by dropping out of the bottom.</summary>
	static void Level (int n)
	{
		Make ("Directional Light").AddComponent<Light> ();
		GameObject canvas = Make ("DefaultCanvas", null, new Vector3 (Screen.width / 2, Screen.height / 2, 0));
		Make ("SETTINGS", canvas);
		Text moves = MakeText ("MovesLeft_text", canvas);
		Text level = MakeText ("Level_text", canvas);
		Image livesFill = MakeImage ("LivesFill", canvas);
		GameObject rotate = Make ("rotate");
		rotate.AddComponent<Animator> ();
		Image rotateImage = rotate.AddComponent<Image> ();

		GameObject monolith = Make ("monolith");
		GameObject pivot = Make ("camPivot");
		// The camera hangs off a pivot at the origin, 2.5 up and 10 back, so turning the pivot
		// swings it around the monolith's vertical axis.
		GameObject cam = Make ("Main Camera", pivot, new Vector3 (0, 2.5f, -10));
		cam.AddComponent<Camera> ();
		// Both recognizers read the same pointer and send their gesture messages to the monolith
		// rather than to the camera.
		cam.AddComponent<DragRecognizer> ().MessageTarget = monolith;
		cam.AddComponent<SwipeRecognizer> ().MessageTarget = monolith;
		pivot.AddComponent<Rotator> ()._rotateImage = rotateImage;

		Transform[] rings = new Transform[5];
		for (int i = 0; i < rings.Length; i++) {
			// Ring i stands at y 4 - i, so ring 0 is at 4 and ring 4 at 0; its block, centre (1,
			// 0.75, 0) and size (1, 0.5, 1), fills local y 0.5 to 1 over x 0.5 to 1.5.
			GameObject ring = Make ("nivo" + i, monolith, new Vector3 (0, 4 - i, 0));
			ring.layer = RingLayer;
			ring.AddComponent<Nivo> ();
			ring.AddComponent<Renderer> ();
			Collider block = ring.AddComponent<Collider> ();
			block.center = new Vector3 (1, 0.75f, 0);
			block.size = new Vector3 (1, 0.5f, 1);
			rings [i] = ring.transform;
		}
		// The ball starts at y 5.5 over x 1, right above ring 0's block, whose top is at y 5.
		GameObject ball = Make ("ball", monolith, new Vector3 (1, 5.5f, 0));
		ball.transform.localScale = Vector3.one * 0.72f;
		ball.AddComponent<Ball> ();
		ball.AddComponent<Rigidbody> ();
		ball.AddComponent<Collider> ();

		GameObject popup = Make ("PopUp");
		GameObject panel = Make ("pop_up", popup);
		PopupController puc = popup.AddComponent<PopupController> ();
		puc.titleText = MakeText ("PopupTitle", panel);
		puc.infoText = MakeText ("PopupInfo", panel);

		MonolithController mc = monolith.AddComponent<MonolithController> ();
		// The rings go in top to bottom; colorIndexes and targetRotations each hold one entry per
		// ring in that order, and colorIndexes point into the three colorz.
		mc.nivoji = rings;
		mc.ball = ball;
		mc.movesLeft = 10;
		mc.colorz = new[] { new Color (0.8f, 0.3f, 0.3f), new Color (0.3f, 0.6f, 0.8f), new Color (0.9f, 0.8f, 0.3f) };
		mc.colorIndexes = new[] { 0, 1, 2, 0, 1 };
		mc.targetRotations = new float[] { 90, 0, 0, 90, 0 };
		mc.checkLayer = 1 << RingLayer;
		mc.currentLevelText = level;
		mc.movesLeftText = moves;
		mc.pop_up = panel;
		mc.livesFillImage = livesFill;

		Make ("LivesController").AddComponent<LivesController> ();
		Make ("GUI_CONTROLLER").AddComponent<GuiControll> ();
		Make ("GAv3").AddComponent<GoogleAnalyticsV3> ();
		// Only build index 2, the first level, gets the hint object, with a Renderer on the same
		// object as Level1Tripping.
		if (n == 2)
			Make ("AlphaController").AddComponent<Renderer> ().gameObject.AddComponent<Level1Tripping> ();
	}

	static void Menu ()
	{
		GameObject canvas = Make ("Canvas");
		canvas.AddComponent<MainMenuController> ();
		Text play = MakeText ("PlayText", canvas);
		play.gameObject.AddComponent<eventButton> ()._targetText = play;
		Make ("LivesController").AddComponent<LivesController> ();

		GameObject overlay = Make ("LivesOverlay");
		// The overlay's timer, fill, buy, overlay and close parts are all children of
		// LivesOverlay, so setting it inactive makes them all inactive in the hierarchy.
		WaitForLifeAnimator wait = overlay.AddComponent<WaitForLifeAnimator> ();
		wait.timer = MakeText ("OverlayTimer", overlay);
		wait._filler = MakeImage ("OverlayFill", overlay);
		wait._buy_btn = Make ("BuyButton", overlay);
		wait.overlay_btn = Make ("OverlayButton", overlay);
		wait.closeImage = Make ("CloseImage", overlay);

		GameObject countdown = Make ("Countdown");
		WaitForLife life = countdown.AddComponent<WaitForLife> ();
		life.timeRemaining = MakeText ("CountdownText", countdown);
		life.fillImage = MakeImage ("CountdownFill", countdown);
	}

	static void Sandbox ()
	{
		Make ("Main Camera", null, new Vector3 (0, 1, -10)).AddComponent<Camera> ().gameObject.AddComponent<EnableCameraDepthInForward> ();
		Make ("TileLight", null, new Vector3 (-3, 1, 0)).AddComponent<Renderer> ().gameObject.AddComponent<TileLight> ();
		// The floor measures 40 by 1 by 40 and is centred at y -0.5, so its top is at y 0.
		Make ("Floor", null, new Vector3 (0, -0.5f, 0)).AddComponent<Collider> ().size = new Vector3 (40, 1, 40);

		GameObject particle = Make ("Particle");
		particle.AddComponent<Rigidbody> ();
		particle.transform.localScale = Vector3.one * 0.2f;
		// MakePrefab drops the particle from the scene list, so it gets no frames and show does
		// not list it, while TestExplosion can still clone it.
		Engine.MakePrefab (particle);
		GameObject bomb = Make ("TestExplosion", null, new Vector3 (0, 3, 0));
		bomb.AddComponent<Collider> ();
		bomb.AddComponent<Rigidbody> ().isKinematic = true;
		bomb.AddComponent<TestExplosion> ()._particle = particle;

		GameObject cube = Make ("Testjajc", null, new Vector3 (4, 0.5f, 0));
		cube.AddComponent<Collider> ();
		cube.AddComponent<Rigidbody> ();
		cube.AddComponent<Testjajc> ();

		Make ("TimeDifference").AddComponent<TimeDifference> ();
		foreach (string name in new[] { "MeshColor", "UpdateVerts" }) {
			// A new Mesh is made each time, so the two four-vertex quads are separate objects and
			// a change to one's mesh does not reach the other.
			Mesh mesh = new Mesh ();
			mesh.vertices = new[] { new Vector3 (0, 0, 0), new Vector3 (1, 0, 0), new Vector3 (0, 1, 0), new Vector3 (1, 1, 0) };
			mesh.uv = new[] { new Vector2 (0, 0), new Vector2 (1, 0), new Vector2 (0, 1), new Vector2 (1, 1) };
			Make (name).AddComponent<MeshFilter> ().sharedMesh = mesh;
		}
		GameObject.Find ("MeshColor").AddComponent<MeshColor> ();
		GameObject.Find ("UpdateVerts").AddComponent<UpdateVerts> ();

		GameObject importer = Make ("Importer");
		importer.AddComponent<Importer> ().updateMaterials = true;
		// Two groups under Importer with two pieces each, Piece00 to Piece11, each with a
		// Renderer.
		for (int i = 0; i < 2; i++) {
			GameObject group = Make ("Group" + i, importer);
			for (int j = 0; j < 2; j++)
				Make ("Piece" + i + j, group).AddComponent<Renderer> ();
		}
	}
}
