/*
 * Runs one level of a ring-turning puzzle. The player turns stacked rings about their y axis by
 * dragging or swiping. Each ring snaps to a 90 degree step, and a snap that changes its angle
 * costs a move. Start loads sounds, finds scene objects, sets each ring's rotation and colors,
 * then either shuffles or shows a level-start popup. Touch input goes OnFingerDown, then OnDrag,
 * then OnFingerUp or OnSwipe, then Fin and AddForceBall, which reopens input through
 * transsitionFinnished. LateUpdate ends the level: a ball that drops below the rings wins, and a
 * ball resting above them with no moves left loses.
 */
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class MonolithController : MonoBehaviour
{
		

		public bool shouldReload = false;
		public AudioClip rotateSound;
		public AudioClip[] click;
		public AudioClip looseSound;
		public AudioClip[] winSounds;
		public AudioClip startSound;
		public AudioClip spinSound;

		private float fullTimeWaitInMinutes = 20;
		private Rotator _rc;
		public bool moving = false;
		public bool won = false;
		private bool lost = false;
		public GameObject _fParticles;
		public GameObject _successParticles;
		public int movesLeft = 20;
		public int oneStarTresshold = 1;
		public int twoStarTresshold = 3;
		public int threeStarTresshold = 4;
		/// <summary>
		/// Per-ring y angle in degrees, indexed like nivoji, so it needs at least as many entries
		/// as there are rings.
		/// </summary>
		public float[] targetRotations;
		private PopupController puc;
		public bool enableClickRotate = false;
		/// <summary>
		/// Per-ring index into colorz, read in step with nivoji and targetRotations.
		/// </summary>
		public int[] colorIndexes;
		private float swipeDeltaMin = 5f;
		private float swipeDeltaMax = 500f;
		public bool GameOn = true;
		public GameObject settings_go;
		public GameObject pop_up;
		public int currentLevel = 1;
		public Image livesFillImage;
		public LivesController livesController;
		public Text movesLeftText;
		public Text currentLevelText;
		public GameObject popupPannel;
		public GameObject ball;
		public LayerMask checkLayer;
		public Color[] colorz;
		public Transform[] nivoji;
		public Vector3 ballPosition;


		/// <summary>
		/// Sets up the main camera's swipe and drag recognizers when they are present, then turns
		/// off shadows on every Light in the scene. alphaTarget may stay null, and FinShuffle and
		/// Fin check for that before using it.
		/// </summary>
		void Awake ()
		{
				SwipeRecognizer swipeRecognizer = Camera.main.gameObject.GetComponent<SwipeRecognizer> (); 
				if (swipeRecognizer != null) {
						swipeRecognizer.RequiredFingerCount = 1;
						swipeRecognizer.MinDistance = 0.25f;
						swipeRecognizer.MaxDistance = 0f;
						swipeRecognizer.MinVelocity = 20f;
						swipeRecognizer.MaxDeviation = 25;


				}
				DragRecognizer dragRecognizer = Camera.main.gameObject.GetComponent<DragRecognizer> ();
				if (dragRecognizer != null) {
						dragRecognizer.RequiredFingerCount = 1;
						dragRecognizer.IsExclusive = true;
						dragRecognizer.MoveTolerance = 0.5f;
				}
				alphaTarget = GameObject.Find ("AlphaController");
				Light[] l = (Light[])GameObject.FindObjectsOfType (typeof(Light));
				foreach (Light o in l) {
						o.shadows = LightShadows.None;
				}
		}

		public int movesinit;

		// Use this for initialization
		void Start ()
		{
				// Keeps the moves count from before anything in this method changes it.
				movesinit = movesLeft;
				googleAnalytics = GameObject.Find ("GAv3").GetComponent<GoogleAnalyticsV3> ();

				settings_go = GameObject.Find ("DefaultCanvas/SETTINGS");
				ballInitSize = ball.transform.localScale;
			
				ballInitSize = new Vector3 (0.72f, 0.72f, 0.72f);
				ball.rigidbody.isKinematic = true;

				ballPosition = ball.transform.position;
				rotateSound = Resources.Load ("lock1") as AudioClip;
				looseSound = Resources.Load ("fail") as AudioClip;

				click = new AudioClip[2];

				click [0] = Resources.Load ("lock1") as AudioClip;
				click [1] = Resources.Load ("lock2") as AudioClip;

				winSounds = new AudioClip[3];

				winSounds [0] = Resources.Load ("win") as AudioClip;
				winSounds [1] = Resources.Load ("win_win") as AudioClip;
				winSounds [2] = Resources.Load ("win_win_win") as AudioClip;


				startSound = Resources.Load ("Melody") as AudioClip;
				spinSound = Resources.Load ("spin") as AudioClip;
				_rc = GameObject.Find ("camPivot").GetComponent<Rotator> ();
				puc = GameObject.Find ("PopUp").GetComponent<PopupController> ();
				settings_go.gameObject.SetActive (false);
				livesController = GameObject.Find ("LivesController").GetComponent<LivesController> ();
				fullTimeWaitInMinutes = livesController.GetTimeToWait ();
				popupPannel = GameObject.Find ("PopUp");
				popupPannel.SetActive (false);
				movesLeftText = GameObject.Find ("MovesLeft_text").GetComponent<Text> ();
				_rotator = GameObject.Find ("camPivot").GetComponent<Rotator> ();

				// The level number is one less than the scene index, so scene 5 shows level 4.
				currentLevel = Application.loadedLevel - 1;
				movesLeftText.text = movesLeft.ToString ();
				currentLevelText.text = currentLevel.ToString ();




				// Holds 0, 90, 180, 270 and 360. Keeping 360 lets GetNearestAngle snap 350 to 360
				// rather than back to 270, because its distance check does not wrap.
				targetedAngles = new List<float> ();
				for (int i = 0; i < 5; i++) {
						targetedAngles.Add (i * 90);
				}
				int nivoIndex = 0;
				foreach (Transform nivo in nivoji) {

						Vector3 rota = Vector3.zero;
						rota.y = targetRotations [nivoIndex];
						nivo.localRotation = Quaternion.Euler (rota);

						int currentColor = colorIndexes [nivoIndex];
						HSBColor mycolor = HSBColor.FromColor (colorz [currentColor]);
						// The ring's second color shifts the base hue by 0.01 and its saturation
						// by 0.05, keeping brightness.
						Color newTo = HSBColor.ToColor (new HSBColor (mycolor.h + 0.01f, mycolor.s + 0.05f, mycolor.b));
				
						nivo.gameObject.GetComponent<Nivo> ().colorIndex = currentColor;
						nivo.gameObject.GetComponent<Nivo> ().nivoIndex = nivoIndex;
						nivo.gameObject.GetComponent<Nivo> ().baseColor = colorz [currentColor];
						nivo.gameObject.GetComponent<Nivo> ().toColor = newTo;
						nivo.gameObject.GetComponent<Nivo> ().SetUpShader (nivoji.Length);
		
			
						nivoIndex++;
				}

				// Lowers the star limits when moves are scarce. With movesLeft 3 and the defaults
				// 1, 3 and 4, twoStarTresshold becomes 3 and oneStarTresshold becomes 2.
				if (twoStarTresshold >= movesLeft) {
						twoStarTresshold = threeStarTresshold - 1;
						oneStarTresshold = twoStarTresshold - 1;

				}
				if (PlayerPrefsX.GetBool ("SoundsOn")) {
						iTween.Stab (this.gameObject, iTween.Hash ("audioclip", startSound));
				}
				ball.SetActive (false);
				SetUpLevel ();
		}

		/// <summary>
		/// On the first ever run, this shuffles straight away, stores five lives and records the
		/// flag so later runs show the level-start popup. _rc stays disabled until
		/// MakeBallKinematic turns _rotator back on.
		/// </summary>
		void SetUpLevel ()
		{
				lost = false;
				firstRun = PlayerPrefsX.GetBool ("firstRuned");
				if (firstRun == false) {
						Shufle ();
				
						PlayerPrefsX.SetIntArray ("lives", new int[]{5});
						firstRun = true;
						PlayerPrefsX.SetBool ("firstRuned", firstRun);
						_rc.enabled = false;
				} else {
						puc.SetUpState ("levelStart", currentLevel, this.movesLeft, 0);
						this.popupPannel.SetActive (true);
						iTween.ScaleFrom (this.pop_up, iTween.Hash ("scale", Vector3.zero, "time", 1f, "EaseType", "EaseOutBounce"));
				}

		}

		public void CloseSettings ()
		{
		
				// Settings are opened with timeScale 0, so the slide-out tween sets
				// ignoretimescale to keep running while the game is paused.
				Time.timeScale = 1;
				iTween.MoveTo (settings_go, iTween.Hash ("x", 640f, "time", 0.2f, "EaseType", "EaseInQuad", "isLocal", true, "ignoretimescale", true, "OnComplete", "ResetSettings", "OnCompleteTarget", this.gameObject));
		}

		void Update ()
		{
				// Escape reloads the current level, but only while GameOn is true, so result
				// popups are not skipped.
				if (Input.GetKeyUp (KeyCode.Escape) && GameOn == true) {
						_GC = GameObject.Find ("GUI_CONTROLLER").GetComponent<GuiControll> ();
						_GC.ReloadCurrentLevel ();
				}
		}


		float swipeTimeLimit = 0.2f;
		bool firstRun = true;
		float dragRate = 1f;

		/// <summary>
		/// Runs when the CloseSettings slide ends. It hides the panel and puts it back at the
		/// screen's horizontal center so the next GoSettings slides in from the same place.
		/// </summary>
		void ResetSettings ()
		{
				print ("settings closed");
				settings_go.SetActive (false);
				Vector3 sttPos = settings_go.transform.position;
				sttPos.x = Screen.width / 2;
				settings_go.transform.position = sttPos;
				Time.timeScale = 1;

		}

		public void GoSettings ()
		{

		
				// Pausing time stops physics and normal tweens while settings are open. The
				// slide-in tween ignores the time scale so it still plays.
				Time.timeScale = 0;
				iTween.MoveFrom (settings_go, iTween.Hash ("x", 640f, "time", 0.2f, "EaseType", "EaseOutQuad", "isLocal", true, "ignoretimescale", true));
				settings_go.SetActive (true);
		}

		Vector3 rotation = Vector3.zero;

		/// <summary>
		/// Resets the ball and every ring to its stored angle and colors, then spins each ring.
		/// Ring i gets a RotateAdd of 360*i degrees after a delay of i/20 seconds, so it ends at
		/// its stored angle. Ring 2, for example, turns 720 degrees over 2.1 s after 0.1 s. Ring 0
		/// gets a spin of zero.
		/// </summary>
		public void Shufle ()
		{

				print ("should start");
				iTween.Stop ();
				settings_go.gameObject.SetActive (false);
				popupPannel.SetActive (false);
				ball.transform.position = ballPosition;
				checkIfFlored = false;
				int nivoIndex = 0;
				foreach (Transform nivo in nivoji) {
						Vector3 rota = Vector3.zero;
						rota.y = targetRotations [nivoIndex];
						nivo.localRotation = Quaternion.Euler (rota);
						int currentColor = colorIndexes [nivoIndex];
						HSBColor mycolor = HSBColor.FromColor (colorz [currentColor]);
						Color newTo = HSBColor.ToColor (new HSBColor (mycolor.h + 0.01f, mycolor.s + 0.05f, mycolor.b));
						nivo.gameObject.GetComponent<Nivo> ().colorIndex = currentColor;
						nivo.gameObject.GetComponent<Nivo> ().nivoIndex = nivoIndex;
						nivo.gameObject.GetComponent<Nivo> ().baseColor = colorz [currentColor];
						nivo.gameObject.GetComponent<Nivo> ().toColor = newTo;
					
						nivoIndex++;
				}
		
				for (int i = 0; i < nivoji.Length; i++) {
				
						// ScaleBall is scheduled 1.5 s out, after the ball has gone kinematic at
						// 0.75 s.
						Invoke ("ScaleBall", 1.5f);
						if (nivoji [i].GetComponent<Nivo> ().ignoreMouse == false) {
								iTween.RotateAdd (nivoji [i].gameObject, iTween.Hash ("delay", i / 20f, "y", 360 * i, "time", 2f + i / 20f, "EaseType", "EaseInOutQuad", "OnComplete", "FinShuffle", "OnCompleteTarget", this.gameObject, "OnCompleteParams", nivoji [i]));
				
						} else {
								Vector3 rotation = nivoji [i].transform.localEulerAngles;
								rotation.y = targetRotations [i];
								nivoji [i].transform.localRotation = Quaternion.Euler (rotation);

						}
				}
				if (PlayerPrefsX.GetBool ("SoundsOn")) {
						iTween.Stab (this.gameObject, iTween.Hash ("audioclip", spinSound));
				}
				Invoke ("MakeBallKinematic", 0.75f);

		}

		/// <summary>
		/// Holds the ball still while the rings spin, and re-enables the camera rotator left off on
		/// the first run.
		/// </summary>
		void MakeBallKinematic ()
		{
				ball.rigidbody.isKinematic = true;
				_rotator.enabled = true;
		}

		public void WriteFeedback ()
		{
		
				print ("set send feedback for droid");

		}

		private void ClickSound ()
		{
		
				// The integer Random.Range excludes its upper bound, so this picks 0 or 1, one of
				// the two click clips.
				int random = UnityEngine.Random.Range (0, 2);
				print (random);
		
				if (PlayerPrefsX.GetBool ("SoundsOn")) {
						iTween.Stab (this.gameObject, iTween.Hash ("audioclip", click [random]));
				}
		}

		/// <summary>
		/// Grows the ball from zero to ballInitSize over 0.5 s. When the tween completes,
		/// ClickSoundBall drops it into play.
		/// </summary>
		void ScaleBall ()
		{
				ball.transform.localScale = Vector3.zero;
				ball.SetActive (true);
				iTween.ScaleTo (ball, iTween.Hash ("scale", ballInitSize, "EaseType", "EaseOutQuad", "time", 0.5f, "OnComplete", "ClickSoundBall", "OnCompleteTarget", this.gameObject));
						
						
		}

		void ClickSoundBall ()
		{
				// A null target makes Fin only release the ball into physics, with no snap and no
				// move counted.
				Fin (null);

				int random = UnityEngine.Random.Range (0, 2);

				if (PlayerPrefsX.GetBool ("SoundsOn")) {
						iTween.Stab (this.gameObject, iTween.Hash ("audioclip", click [random]));
				}
		}

		/// <summary>
		/// Works out which ring the ball is in from its height, as |floor(y) - (rings - 1)|. With 5
		/// rings and y 3.4, that is |3 - 4| = 1. The ball is parented to that ring so it turns with
		/// it while dragged, and Fin parents it back.
		/// </summary>
		public void ParentSphere ()
		{
				float absoluteInt = Mathf.Abs (Mathf.Floor (ball.transform.position.y) - (nivoji.Length - 1));
				int parent = (int)absoluteInt;
				if (nivoji [parent]) {
						ball.transform.parent = nivoji [parent].transform;
						ball.GetComponent<Ball> ().currentNivo = parent;
				}
		}

		/// <summary>
		/// Called as each shuffle spin ends. It rounds the ring's y angle to a whole degree to
		/// clear tween drift.
		/// </summary>
		void FinShuffle (Transform targ)
		{

				if (targ) {
						if (alphaTarget != null) {
								alphaTarget.GetComponent<Level1Tripping> ().FadeIn ();
						}

						float newY = Mathf.Round (targ.localRotation.eulerAngles.y);

						Vector3 rotation = Vector3.zero;
						rotation.y = newY;
						targ.localRotation = Quaternion.Euler (rotation);
				
								
			
				}

		}

		/// <summary>
		/// Called when a snap or swipe tween ends, and with null from ClickSoundBall. It hands the
		/// ball back to physics, then nudges it down 0.1 s later in AddForceBall. For a ring, it
		/// rounds the final angle and takes one move only when that angle differs from the rounded
		/// angle at touch-down. Dragging from 90 to 180 costs a move, and returning to 90 costs
		/// none.
		/// </summary>
		public void Fin (Transform targ)
		{

				ball.transform.parent = this.transform;
				ball.gameObject.rigidbody.isKinematic = false;
				ball.gameObject.rigidbody.WakeUp ();
				Invoke ("AddForceBall", 0.1f);

				moving = false;
		
				if (targ) {


						float newY = Mathf.Round (targ.localRotation.eulerAngles.y);

						Vector3 rotation = Vector3.zero;
						rotation.y = newY;
						targ.localRotation = Quaternion.Euler (rotation);

						float start = Mathf.Round (startAngle);

						if (alphaTarget != null) {
								alphaTarget.GetComponent<Level1Tripping> ().FadeIn ();
						}
						if (newY != start) {
								movesLeft -= 1;
								int random = UnityEngine.Random.Range (0, 2);
								if (PlayerPrefsX.GetBool ("SoundsOn")) {
										iTween.Stab (targ.gameObject, iTween.Hash ("Audioclip", click [random]));
								}
								ball.rigidbody.WakeUp ();
								movesLeftText.text = movesLeft.ToString ();
						}
				}

		}

		/// <summary>
		/// This is the only place that sets transsitionFinnished to true, so touch input stays
		/// closed from OnFingerUp until 0.1 s after Fin.
		/// </summary>
		void AddForceBall ()
		{
				ball.gameObject.rigidbody.AddForce (Vector3.down);
				if (movesLeft == 0) {
						checkIfFlored = true;
				}
				transsitionFinnished = true;
		}

		/// <summary>
		/// Returns the entry of targetedAngles closest to rotation.y by plain absolute difference.
		/// For 130 that is 90, with distance 40 against 50. On a tie the earlier, smaller angle
		/// wins, because the test is strictly less than.
		/// </summary>
		public float GetNearestAngle (Vector3 rotation)
		{
				float dist = Mathf.Infinity;
				float angle = 0;
	
				
				foreach (float target in targetedAngles) {
		
						float cDist = Mathf.Abs ((rotation.y - target));
						if (cDist < dist) {
								angle = target;
								dist = cDist;
						}


				}
		
				return angle;
		}

		public void Replay ()
		{
				iTween.Stop ();
				// Reloads the scene that is loaded now, after stopping every running tween.
				Application.LoadLevel (Application.loadedLevel);
		}

		public bool dragging = false;
		public float startTime;
		Color rotateOffColor;
		Color rotateOnColor;
		/// <summary>
		/// Starts a drag only while the game is on, the last move has finished, the ball is nearly
		/// still (speed under 0.01) and moves remain. It raycasts 100 units against checkLayer. A
		/// hit on a ring that ignores the mouse leaves dragging true but clears target, so OnDrag,
		/// OnFingerUp and OnSwipe do nothing with it.
		/// </summary>
		private void OnFingerDown (FingerDownEvent e)
		{

				if (GameOn == true) {
						if (transsitionFinnished == true) {
								if (ball.rigidbody.velocity.magnitude < 0.01) {
										if (movesLeft > 0) {
												startTime = Time.time;
												Ray ray = Camera.main.ScreenPointToRay (
													e.Position
												);

												RaycastHit hit;

												if (Physics.Raycast (ray, out hit, 100f, checkLayer)) {
														dragging = true;

														lastPosY = e.Position.y;
														ParentSphere ();
						
														target = hit.collider.gameObject;
														// The angle at touch-down, later compared in Fin to
														// decide whether a move was used and read by OnSwipe
														// to pick the swipe's goal.
														startAngle = target.transform.localEulerAngles.y;

														Nivo targetNivo = target.GetComponent<Nivo> ();
														if (targetNivo.ignoreMouse == true) {
																target = null;
														} else {
																rotation = target.transform.localEulerAngles;
														}
												}
					
										}
								}
						}
				}
		}

		void OnDrag (DragGesture gesture)
		{
		
		
				// Rotation is refused while the camera rotator is moving, so the camera and a ring
				// don't turn together.
				if (dragging && transsitionFinnished == true && target && !_rc.moving) {
						rotation = target.transform.localEulerAngles;
						screenWidth = Screen.width;
						float posX = gesture.Position.x - screenWidth / 2;

						float dragX = -gesture.DeltaMove.x;
						if (posX < -screenWidth / 4 && gesture.DeltaMove.x < 0 || posX > screenWidth / 4 && gesture.DeltaMove.x > 0) {
								dragRate = 2;
						} else {
								dragRate = 1;
						}
			
						// Drag is scaled to degrees by the width left beside the touch. Example:
						// width 1000, posX 0 and a 10 px move give 1.8 degrees, below the 2 degree
						// step, so nothing turns. Dragging outward in an outer quarter doubles the
						// rate through dragRate = 2.
						dragX *= 180 * dragRate / (screenWidth - Mathf.Abs (posX));
			
						// Steps of 2 degrees or less are dropped. Over 2, the ball is made
						// kinematic so physics does not push it while its ring turns.
						if (Mathf.Abs (dragX) > 2) {
								moving = true;
				
								ball.gameObject.rigidbody.isKinematic = true;
								
								rotation.y += dragX;	
								target.transform.localRotation = Quaternion.Euler (rotation);
				
						}
				}
			
		}

		/// <summary>
		/// Snaps the dragged ring to the nearest 90 degree step. The tween takes 2 s per 90 degrees
		/// of error. At 40 degrees off, that is 0.89 s with a bounce. At 20 degrees off, 0.44 s is
		/// under 0.5, so the ring eases in 0.30 s instead. Either tween calls Fin with the ring
		/// when it ends.
		/// </summary>
		private void OnFingerUp (FingerUpEvent e)
		{
				if (dragging && target && GameOn == true) {
						dragging = false;


						rotation = target.transform.localEulerAngles;

						float cangleST = rotation.y;
						float angleST = this.GetNearestAngle (rotation);
						float angleDifferenceST = cangleST - angleST;
						float animTime = (Mathf.Abs (angleDifferenceST / 90)) * 2;
						// Blocks new touches until Fin and AddForceBall finish this move.
						transsitionFinnished = false;
			

			
						if (animTime > 0.5f) {

			
								ball.gameObject.rigidbody.isKinematic = true;
								iTween.RotateAdd (target, iTween.Hash ("y", (angleDifferenceST * -1), "time", animTime, "EaseType", "EaseOutBounce", "OnComplete", "Fin", "OnCompleteTarget", this.gameObject, "OnCompleteParams", target.transform));
						} else {
								rotation = target.transform.localEulerAngles;

								cangleST = rotation.y;
								angleST = this.GetNearestAngle (rotation);
								angleDifferenceST = cangleST - angleST;


								iTween.RotateAdd (target, iTween.Hash ("y", (angleDifferenceST * -1), "time", animTime / 1.5f, "EaseType", "EaseOutQuad", "OnComplete", "Fin", "OnCompleteTarget", this.gameObject, "OnCompleteParams", target.transform));	

			
						}
				}

		}

		/// <summary>
		/// A left or right swipe stops the ring's current tween and finishes the turn to the next
		/// 90 degree step in that direction. Clearing target means only one swipe acts per touch.
		/// GetAngleDifference returns 0 when the ring is not between its start and that step, and
		/// then nothing happens.
		/// </summary>
		private void OnSwipe (SwipeGesture gesture)
		{
				if (target && GameOn == true && movesLeft > 0) {

						Vector3 rotation = target.transform.localEulerAngles;
						float rot = 0;
						if (gesture.Direction.ToString () == "Left") {
								rot = GetAngleDifference (gesture.Direction.ToString (), startAngle, rotation.y);
								if (rot != 0) {
										iTween.Stop (target);
										// RotateBy takes its amount in whole turns, so 0.25 is a
										// quarter turn.
										iTween.RotateBy (target, iTween.Hash ("y", rot, "time", 0.2f, "EaseType", "EaseOutQuad", "OnComplete", "Fin", "OnCompleteTarget", this.gameObject, "OnCompleteParams", target.transform, "isLocal", true));				
										target = null;
								}
				

						}
						if (gesture.Direction.ToString () == "Right") {
								rot = GetAngleDifference (gesture.Direction.ToString (), startAngle, rotation.y);

								if (rot != 0) {
										iTween.Stop (target);
										iTween.RotateBy (target, iTween.Hash ("y", rot, "time", 0.2f, "EaseType", "EaseOutQuad", "OnComplete", "Fin", "OnCompleteTarget", this.gameObject, "OnCompleteParams", target.transform, "isLocal", true));							
										target = null;
								}
								
						}
				}
			
		}


		/// <summary>
		/// Returns the turns needed to reach the next 90 degree step from the rounded start:
		/// negative for Right, positive for Left. For example, Left from 0 at angle 30 gives
		/// 60*0.25/90, about 0.167 turns or 60 degrees, landing on 90. Right from 0 at angle 300
		/// gives -30*0.25/90, or -30 degrees, landing on 270. A rounded start other than 0, 90, 180
		/// or 270 gives 0.
		/// </summary>
		float GetAngleDifference (string dir, float cangle, float angle)
		{

		
				cangle = Mathf.Round (cangle);
		
				float destAngle = 0;
				float retValue = 0;
				if (dir == "Right") {
						
						if (cangle == 0) {

								destAngle = 270;
								if (angle < destAngle) {
										return 0;
								}
								// From 0, a right turn shows up in localEulerAngles as a wrapped
								// value of 270 or more, so anything below 270 is outside the span.
								retValue = -(Mathf.Abs (270 - angle) * 0.25f / 90);
						} else {

								if (cangle == 270) {

										destAngle = 180;
										if (angle < destAngle || angle > cangle) {

												return 0;
										}
										retValue = -(Mathf.Abs (180 - angle) * 0.25f / 90);
								} else {

										if (cangle == 180) {

												destAngle = 90;
												if (angle < destAngle || angle > cangle) {
														return 0;
												}
												retValue = -(Mathf.Abs (90 - angle) * 0.25f / 90);
										} else {
												if (cangle == 90) {

														destAngle = 0;
														if (angle < destAngle || angle > cangle) {
																return 0;
														}
														retValue = -(Mathf.Abs (0 - angle) * 0.25f / 90);
												}
										}
								}
						}
				}

				if (dir == "Left") {
						if (cangle == 0) {

								destAngle = 90;
								if (angle > destAngle) {
										return 0;
								}
								retValue = (Mathf.Abs (90 - angle) * 0.25f / 90);
						} else {

								if (cangle == 90) {

										destAngle = 180;
										if (angle > destAngle || angle < cangle) {
												return 0;
										}
										retValue = (Mathf.Abs (180 - angle) * 0.25f / 90);
								} else {
										
										if (cangle == 180) {

												destAngle = 270;
												if (angle > destAngle || angle < cangle) {
														return 0;
												}
												retValue = (Mathf.Abs (270 - angle) * 0.25f / 90);
										} else {
												if (cangle == 270) {
														destAngle = 360;
														if (angle > destAngle || angle < cangle) {
																return 0;
														}
														retValue = (Mathf.Abs (360 - angle) * 0.25f / 90);

												}
										}
								}
						}
				}
				return retValue;

		}

		/// <summary>
		/// Pass ml = 1 when moves ran out. That case shows the no-more-moves popup and takes no
		/// life, while any other value takes a life. Both set lost and stop the game.
		/// </summary>
		public void LooseGame (int ml = 0)
		{
				ball.GetComponent<Ball> ().enabled = false;
				ball.GetComponent<Ball> ().CancelInvoke ();
				if (ml != 1) {
						lost = true;
						puc.SetUpState ("loose", currentLevel, 0, 0);
						puc.tweenRunning = true;
						this.livesController.TakeLife ();
						// Each life is a fifth of the bar. The bar is set to one fifth above the
						// current lives, and TweenLives then animates it down to lives*0.2, so 2
						// lives go from 0.6 to 0.4.
						this.livesFillImage.fillAmount = (livesController.lives + 1) * 0.2f;

						this.popupPannel.SetActive (true);
						// The popup grows from 0.2 scale. When it finishes, TweenLives runs, and
						// its completion leads on to waitForNextLife.
						iTween.ScaleFrom (this.pop_up, iTween.Hash ("scale", Vector3.one * 0.2f, "time", 0.6f, "EaseType", "EaseOutBounce", "OnComplete", "TweenLives", "OnCompleteTarget", this.gameObject));
			
			
						if (PlayerPrefsX.GetBool ("SoundsOn")) {
								iTween.Stab (this.gameObject, iTween.Hash ("audioclip", looseSound));	
						}
						GameOn = false;
				} else {
						lost = true;
						puc.SetUpState ("nomoremoves", currentLevel, 0, 0);
		
						this.livesFillImage.fillAmount = (livesController.lives + 1) * 0.2f;

						this.popupPannel.SetActive (true);
						iTween.ScaleFrom (this.pop_up, iTween.Hash ("scale", Vector3.zero, "time", 1f, "EaseType", "EaseOutBounce", "OnComplete", "TweenLives", "OnCompleteTarget", this.gameObject));
						if (PlayerPrefsX.GetBool ("SoundsOn")) {
								iTween.Stab (this.gameObject, iTween.Hash ("audioclip", looseSound));	
						}
						GameOn = false;
				}

		}

		void LateUpdate ()
		{
				// With no moves left, a resting ball still above 0.5 ends the level through the
				// no-more-moves path, which costs no life. The !lost check keeps it from firing
				// every frame.
				if (movesLeft == 0 && ball.rigidbody.IsSleeping ()) {
						// Runs only after the last move has finished, since transsitionFinnished
						// is false while a ring is still snapping.
						if (ball.transform.position.y > 0.5f && !lost && transsitionFinnished == true) {
								print ("loosing from late update");
								LooseGame (1);
								GameOn = false;
								checkIfFlored = false;
						}
				}




				// WinGame activates the popup, so this check does not fire again on the next
				// frame.
				if (ball.transform.position.y < -0.02f && !popupPannel.activeInHierarchy) {
						WinGame ();

				}
		}

		/// <summary>
		/// Gives five more moves and undoes a no-moves loss. Clearing lost lets LateUpdate detect a
		/// later loss again, and the Ball component is re-enabled.
		/// </summary>
		public void AdditionalMoves ()
		{
				movesLeft += 5;
				googleAnalytics.LogScreen ("User bought additional moves on level" + currentLevel);
				lost = false;
				GameOn = true;
				movesLeftText.text = movesLeft.ToString ();
				ball.GetComponent<Ball> ().enabled = true;
				ball.GetComponent<Ball> ().initSplat = true;

		}

		/// <summary>
		/// Stars come from moves left. With limits 1 and 3, 0 or 1 left gives one star, 2 or 3
		/// gives two, and more gives three. The win sound index follows the stars.
		/// </summary>
		public void WinGame ()
		{
				int stars = 0;
				ball.GetComponent<Ball> ().enabled = false;
				ball.GetComponent<Ball> ().CancelInvoke ();
				ball.GetComponent<Ball> ().initSplat = false;
				if (movesLeft <= oneStarTresshold) {
						stars = 1;
						if (PlayerPrefsX.GetBool ("SoundsOn")) {
								iTween.Stab (this.gameObject, iTween.Hash ("audioclip", winSounds [0]));	
						}
				} else {
						if (movesLeft <= twoStarTresshold && movesLeft > oneStarTresshold) {
								stars = 2;
								if (PlayerPrefsX.GetBool ("SoundsOn")) {
										iTween.Stab (this.gameObject, iTween.Hash ("audioclip", winSounds [1]));	
								}
						} else {
								stars = 3;
								if (PlayerPrefsX.GetBool ("SoundsOn")) {
					
										iTween.Stab (this.gameObject, iTween.Hash ("audioclip", winSounds [2]));	
								}
						}
				}
				googleAnalytics.LogScreen ("Level " + currentLevel + " ended: User won with " + movesLeft + "moves left : " + stars + " stars");
				// Stores the scene index minus 2, which is one less than the shown level number.
				PlayerPrefs.SetInt ("current_level", (Application.loadedLevel - 2));

				puc.SetUpState ("win", currentLevel, 0, stars);
				won = true;
				this.popupPannel.SetActive (true);
				iTween.ScaleFrom (this.pop_up, iTween.Hash ("scale", Vector3.zero, "time", 1f, "EaseType", "EaseOutBounce"));

				GameOn = false;
		}

		void TweenLives ()
		{

				print ("tweening lives");
				print (this.livesFillImage.fillAmount + " " + this.livesController.lives * 0.2f + "TWEEN VALUES ");
				// Animates the lives bar from its current fill to lives*0.2 after 0.2 s, writing
				// each value through tweenOnUpdateCallBack, then calls waitForNextLife.
				iTween.ValueTo (this.gameObject, iTween.Hash ("from", this.livesFillImage.fillAmount, "to", (this.livesController.lives) * 0.2f, "time", 0.2f, "onupdatetarget", this.gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.linear, "delay", 0.2f, "OnComplete", "waitForNextLife", "OnCompleteTarget", this.gameObject));
		
		}

		/// <summary>
		/// Ends the lives animation. With no lives left, it stops the pending GiveLife call and
		/// stores a timestamp of now plus the full wait minus the stored addSeconds. It also sets
		/// waiting, optionally schedules a notification, and loads scene 1. Otherwise the level
		/// reloads only when shouldReload is set.
		/// </summary>
		void waitForNextLife ()
		{
				puc.tweenRunning = false;

				if (livesController.lives == 0) {
						print ("set life waiting now");
						livesController.CancelInvoke ("GiveLife");
						System.DateTime Now = System.DateTime.Now;
						print (Now + " beforeChange");
						Now = Now.AddMinutes (fullTimeWaitInMinutes);
						print (livesController.ts + " livesController ts");
						double secondstoadd = PlayerPrefsX.GetIntArray ("addSeconds")[0];
						Now = Now.AddSeconds (-secondstoadd);
						bool hasNotifs = PlayerPrefsX.GetBool ("NotificationsOnNew");
						if (hasNotifs == true) {

								// The delay is the wait in minutes times 60 seconds, times 5. A 20
								// minute wait gives 6000 seconds.
								int waitingTime = (int)(livesController.GetTimeToWait () * 60) * 5;
								print (waitingTime + " waiting time");
								LocalNotification.SendNotification (1, waitingTime, "LIVES FULL", "Come back and play", new Color32 (52, 73, 102, 255), true, true, true, string.Empty);
						}
						PlayerPrefsX.SetStringArray ("timestamp", new string[]{ Now.ToString () });
						PlayerPrefsX.SetBool ("waiting", true);
						Application.LoadLevel (1);
				} else {
						if (shouldReload) {
								iTween.Stop ();
								Application.LoadLevel (Application.loadedLevel);
						}
				}
		}



		void tweenOnUpdateCallBack (float newValue)
		{
				livesFillImage.fillAmount = newValue;

		}

		private float screenWidth;
		private float lastPosY;
		private GameObject target;
		private List<float> targetedAngles;
		private float startAngle;
		private GameObject _levelParticles;
		private GameObject _endGameParticles;
		public bool checkIfFlored = false;
		/// <summary>
		/// Gates all ring input. It starts false and is set true only by AddForceBall, so no touch
		/// works until a Fin has run.
		/// </summary>
		public bool transsitionFinnished = false;
		Vector3 ballInitSize;
		GuiControll _GC;


		private GoogleAnalyticsV3 googleAnalytics;
		private Rotator _rotator;
		private GameObject alphaTarget;
}
