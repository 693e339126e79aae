/*
 * Pushes this object's rigidbody with a one-unit impulse along the world axis matching each arrow
 * key.
 */
using UnityEngine;

public class Testjajc : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Holding a key gives one push, since GetKeyDown fires only on the press frame, and keys
		// pressed together add their impulses.
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			this.gameObject.rigidbody.AddForce(Vector3.forward,ForceMode.Impulse);

		}
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			this.gameObject.rigidbody.AddForce(Vector3.back,ForceMode.Impulse);
			
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			this.gameObject.rigidbody.AddForce(Vector3.left,ForceMode.Impulse);
			
		}
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			this.gameObject.rigidbody.AddForce(Vector3.right,ForceMode.Impulse);
			
		}
	}
}
