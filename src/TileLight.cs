using UnityEngine;

public class TileLight : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(0,0,200,50), "TestLiht"))
		{
			// Jumps to alpha 0, then fades back to the current alpha in one second.
			iTween.FadeFrom(this.gameObject,iTween.Hash("alpha",0f, "time",1f));
			
		}
	}
}
