/*
 * Tints each mesh vertex at start from red at height zero to green at height one.
 */
using UnityEngine;

public class MeshColor : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		Color[] colors = new Color[vertices.Length];
		for (int i = 0; i < vertices.Length; i++) {
			colors[i] = Color.Lerp(Color.red, Color.green, vertices[i].y);
		}
		mesh.colors = colors;
	}
}
