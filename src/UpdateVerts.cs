using UnityEngine;

[ExecuteInEditMode]
public class UpdateVerts : MonoBehaviour
{
	public Color newColor = Color.gray;
	// Use this for initialization
	void Start ()
	{
		// sharedMesh edits change the mesh asset for every object using it.
		Mesh _mesh = GetComponent<MeshFilter> ().sharedMesh;
		
		_mesh.uv2 = _mesh.uv;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Mesh _mesh = GetComponent<MeshFilter> ().sharedMesh;

		
		// One colour per vertex, so the array length must match the vertex count. It is rebuilt
		// every frame.
		Color[] _colors = new Color[_mesh.vertices.Length];
		
		for (int i = 0; i < _mesh.vertices.Length; i++) 
		{
			_colors[i] = newColor;
		}
		
		_mesh.colors = _colors;
	}
}
