// Replacement for the FingerGestures input scripts (an outside asset-store package), written for
// this project: the recognizers follow the engine stand-in's pointer as the one finger and send
// their messages to MessageTarget (the object the scene names), or else to their own object.
// Distances are in centimetres of a screen of 40 pixels to the centimetre, speeds in cm per second.
using UnityEngine;

public enum SwipeDirection { Right, Left, Up, Down }

public class FingerDownEvent
{
	public Vector2 Position;
}

public class FingerUpEvent
{
	public Vector2 Position;
}

public class DragGesture
{
	public Vector2 Position, DeltaMove;
}

public class SwipeGesture
{
	public SwipeDirection Direction;
}

public class GestureRecognizer : MonoBehaviour
{
	public const float PixelsPerUnit = 40;
	public int RequiredFingerCount = 1;
	public bool IsExclusive;
	public GameObject MessageTarget;
	protected bool pressed;
	protected Vector2 start;

	protected void Send (string message, object value)
	{
		(MessageTarget ? MessageTarget : gameObject).SendMessage (message, value);
	}
}

/// <summary>OnFingerDown on a press, OnDrag each frame the finger moves once it has gone past
/// MoveTolerance, and OnFingerUp on release.</summary>
public class DragRecognizer : GestureRecognizer
{
	public float MoveTolerance = 0.5f;
	bool moved;
	Vector2 last;

	void Update ()
	{
		Vector2 p = Input.mousePosition;
		if (Input.GetMouseButtonDown (0)) {
			pressed = true;
			moved = false;
			start = last = p;
			Send ("OnFingerDown", new FingerDownEvent { Position = p });
		} else if (pressed) {
			moved |= (p - start).magnitude >= MoveTolerance * PixelsPerUnit;
			if (moved && (p - last).magnitude > 0)
				Send ("OnDrag", new DragGesture { Position = p, DeltaMove = p - last });
			last = p;
		}
		if (pressed && !Input.GetMouseButton (0)) {
			pressed = false;
			Send ("OnFingerUp", new FingerUpEvent { Position = p });
		}
	}
}

/// <summary>OnSwipe on release of a stroke at least MinDistance long (at most MaxDistance, 0 for any),
/// at MinVelocity or faster, within MaxDeviation degrees of one axis.</summary>
public class SwipeRecognizer : GestureRecognizer
{
	public float MinDistance = 1, MaxDistance, MinVelocity = 2, MaxDeviation = 25;
	float startTime;

	void Update ()
	{
		Vector2 p = Input.mousePosition;
		if (Input.GetMouseButtonDown (0)) {
			pressed = true;
			start = p;
			startTime = Time.realtimeSinceStartup;
		}
		if (!pressed || Input.GetMouseButton (0))
			return;
		pressed = false;
		Vector2 d = p - start;
		float distance = d.magnitude / PixelsPerUnit;
		float speed = distance / System.Math.Max (Time.realtimeSinceStartup - startTime, 0.001f);
		float horizontal = System.Math.Abs (d.x), vertical = System.Math.Abs (d.y);
		float deviation = System.MathF.Atan2 (System.Math.Min (horizontal, vertical), System.Math.Max (horizontal, vertical)) * Mathf.Rad2Deg;
		if (distance < MinDistance || (MaxDistance > 0 && distance > MaxDistance) || speed < MinVelocity || deviation > MaxDeviation)
			return;
		SwipeDirection dir = horizontal >= vertical ? (d.x < 0 ? SwipeDirection.Left : SwipeDirection.Right) : (d.y < 0 ? SwipeDirection.Down : SwipeDirection.Up);
		Send ("OnSwipe", new SwipeGesture { Direction = dir });
	}
}
