/*
 * On a left click, disables this object's collider, spawns four copies of the particle prefab
 * within a unit of its position and pushes each outward with an explosion force, then deactivates
 * the object.
 */
using UnityEngine;

public class TestExplosion : MonoBehaviour
{
	public GameObject _particle;
	private Rigidbody _rb;
	// Use this for initialization
	void Start ()
	{
		_rb = gameObject.GetComponent<Rigidbody> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			ExplodeIt();		
		}
	}

	void ExplodeIt()
	{
		gameObject.GetComponent<Collider> ().enabled = false;
		for (int i = 0; i<4; i++) 
		{

			GameObject _newPart =  Instantiate(_particle) as GameObject;
			_newPart.transform.position = transform.position + Random.insideUnitSphere;

			_newPart.GetComponent<Rigidbody>().AddExplosionForce(100,transform.position,2,0);
			gameObject.SetActive(false);
		}
	}
}
