/*
 * Rotates this object about its y axis while the pointer drags over empty space, and on release
 * tweens it to the nearest multiple of 90 degrees. Each frame, Update handles the press, then the
 * release, then the drag step. The press records the start positions. The drag step turns
 * horizontal pointer movement into yaw. The release picks the snap angle and starts the tween.
 * transitionFinished holds drag rotation back until the tween calls Fin. A hint image shows while
 * dragging and hides on release, unless its animator is running.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Rotator : MonoBehaviour
{
	MonolithController _mc;
	public bool moving;
	public bool animateRotator;
	public bool draggingUp;
	private bool dragging;
	private float screenWidth;
	private float screenHeight;
	private float lastPosX;
	private float lastPosY;
	public Transform target;
	public LayerMask ignoreLayer;
	private List<float> targetedAngles;

	private float tolerance = 1f;
	private Color rotateOnColor;
	private Color rotateOffColor;
	public Image _rotateImage;
	private GameObject _monolith;

	private float startTime;
	private bool dragY;
	private bool lockVertical;
	private bool draggingY;
	private Vector3 lastMousePos;
	private float vFactor = 0.005f;
	private bool transitionFinished = true;
	private Vector3 targPos = Vector3.zero;
	private bool calc = true;
	void Start()
	{
		_monolith = GameObject.Find ("monolith");
		_mc = _monolith.GetComponent<MonolithController> ();

		// With more than six entries in the controller's nivoji array, presses also set draggingUp
		// and the camera uses a 28 degree field of view.
		if (_mc.nivoji.Length > 6)
		{
			dragY = true;
			Camera.main.fieldOfView = 28;

		}

		if (target == null) {
			target = Camera.main.transform;
		}
		
		// The inspector mask is inverted, so the raycasts below test every layer except the chosen
		// ones.
		ignoreLayer = ~ignoreLayer;
		
		rotateOnColor = _rotateImage.color;
		rotateOnColor.a = 0.2f;
		rotateOffColor = rotateOnColor;
		rotateOffColor.a = 0f;
		_rotateImage.color = rotateOffColor;
		targetedAngles = new List<float>();

		// Snap targets are 0, 90, 180, 270 and 360; 360 lets an angle such as 350 snap up to it
		// instead of back to 0.
		for (int i = 0; i < 5; i++) {
			targetedAngles.Add(i * 90);
		}

		// Beyond scene index 3, the hint animation follows the saved RotateTripping flag instead
		// of the inspector value.
		if (Application.loadedLevel > 3)
		{
			animateRotator = PlayerPrefsX.GetBool("RotateTripping");
			Debug.LogWarning (animateRotator);
		}

		if (animateRotator)
		{
			_rotateImage.gameObject.GetComponent<Animator>().enabled = true;
		}else{
			_rotateImage.gameObject.GetComponent<Animator>().enabled = false;
		}

	}

	void Update()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		Vector3 target_euler = transform.rotation.eulerAngles ;
			
		if (Input.GetMouseButtonDown (0)) {
			// Presses in the top tenth of the screen are ignored; on a 1000 pixel high screen,
			// that is any y of 900 or more.
			if (Input.mousePosition.y < Screen.height - Screen.height / 10f)
			{
				if (dragY)	{
					draggingUp = true;
				}
				startTime = Time.time;
				lastMousePos = Input.mousePosition;
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				draggingY = false;
				RaycastHit hit;
				if (! Physics.Raycast (ray, out hit, 100, ignoreLayer)) {
					dragging = true;
					// Positions are clamped to the screen and stored relative to its centre.
					lastPosX = Mathf.Clamp (Input.mousePosition.x, 0, screenWidth) - screenWidth / 2;
					lastPosY = Mathf.Clamp (Input.mousePosition.y, 0, screenHeight) - screenHeight / 2;

				}
				

				if (Physics.Raycast (ray, out hit, 100, ignoreLayer))
				{

					draggingY = true;

					lastPosX = Mathf.Clamp (Input.mousePosition.x, 0, screenWidth) - screenWidth / 2;
					lastPosY = Mathf.Clamp (Input.mousePosition.y, 0, screenHeight) - screenHeight / 2;




				}
			}
		}
		
		if (Input.GetMouseButtonUp (0)) {
			lockVertical = false;
			draggingUp = false;
			calc = true;
			targPos = target.position;
			draggingY = false;
			moving = false;
			if (dragging) {

			
				if (!animateRotator)
				{
					_rotateImage.color = rotateOffColor;

				}
				dragging = false;
				transitionFinished = false;
				float goalAngle = float.PositiveInfinity;
				
				float resultAngle = 0;
				
				foreach (float test_angle in targetedAngles) {
					float delta = Mathf.Abs (target_euler.y - test_angle);
					
					if (delta < goalAngle) {
						resultAngle = test_angle;
						goalAngle = delta;
					}
				}
				// Example: at y 100 the nearest target is 90, so goToAngle is 10 and the tween
				// adds -10 degrees; timeCalc is 10/90*4, about 0.44, under 1, so the 0.2 second
				// ease is used.
				float goToAngle = target_euler.y - resultAngle;
				// Tween time grows by 4 seconds per 90 degrees, so only offsets over 22.5 degrees
				// get the longer elastic ease.
				float timeCalc = Mathf.Abs(goToAngle/90) *4;
				if (timeCalc > 1f)
				{
		
					iTween.RotateAdd(gameObject,iTween.Hash ("y", goToAngle * -1, "time", timeCalc, "EaseType", "EaseOutElastic", "OnComplete", "Fin", "OnCompleteTarget", gameObject));
				}else{
					iTween.RotateAdd(gameObject,iTween.Hash ("y", goToAngle * -1, "time", 0.2f, "EaseType", "EaseOutQuad","OnComplete", "Fin" ,"OnCompleteTarget", gameObject));
				}
				if (Application.loadedLevel > 2)
				{
					// From scene index 3 on, a finished drag clears the saved hint flag, so Start
					// in later scenes leaves the hint animation off.
					PlayerPrefsX.SetBool("RotateTripping",false);
					
					//CHECK FOR LEVEL 
					if (Application.loadedLevel > 3)
					{

						_rotateImage.color = rotateOffColor;
						_rotateImage.gameObject.GetComponent<Animator>().enabled = false;
					}
				}
			}
		}
		
		
		if ((dragging && transitionFinished) || transitionFinished && draggingY) 
		{

			float currentPosX = Mathf.Clamp (Input.mousePosition.x, 0, screenWidth) - screenWidth / 2;

			float dragFactorX = lastPosX - currentPosX;
			lastPosX = currentPosX;
			// Movement is scaled by 180 over the distance to the right screen edge; at the centre
			// of a 1000 pixel wide screen, a 10 pixel move left takes 10 × 180/1000 = 1.8 degrees
			// off y.
			dragFactorX *= 180f / (Screen.width - currentPosX);
			target_euler.y -= dragFactorX;
			Vector3 curMousePos = Input.mousePosition;
			targPos = target.position;
			float dragFactor = curMousePos.y - lastMousePos.y;

			targPos.y -= dragFactor * vFactor;
			// Height is kept between 12 and five more than the length of the controller's
			// targetRotations.
			targPos.y = Mathf.Clamp(targPos.y, 12, _mc.targetRotations.Length + 5);

			if (lockVertical)
			{
				target.position = targPos;
				moving = true;
				target.position = targPos;

			}else{
				


				if (!draggingY)
				{
					if (Mathf.Abs(dragFactorX) > 1f)
					{
						calc = false;
					}

					transform.rotation = Quaternion.Euler(target_euler);

					if (!animateRotator)
					{
						_rotateImage.color = rotateOnColor;
					}
				}
			}

			lastMousePos = curMousePos;
		}
		

	}

	// The snap tween's OnComplete: drags follow the pointer again.
	void Fin()
	{
		transitionFinished = true;
	}
}
