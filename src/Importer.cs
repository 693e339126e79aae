using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes OnGUI run in the editor, so ticking updateMaterials acts without
/// entering play mode.
/// </summary>
[ExecuteInEditMode]
public class Importer : MonoBehaviour
{
	public bool updateMaterials;
	private bool updatedMaterials;

	void OnGUI ()
	{
		// Runs once per instance, because updatedMaterials is never reset.
		if (updateMaterials && !updatedMaterials)
		{
			Debug.Log ("ok");
			foreach(Transform t in transform)
			{
				foreach(Transform i in t)
				{
					// Grandchildren are scattered to random points within 50 units of the world
					// origin.
					i.position = Random.insideUnitSphere * 50;
					// materials hands out a copy, so the changed array is assigned back.
					Material[] materials = i.gameObject.renderer.materials;
					materials[0] = null;
					i.gameObject.renderer.materials = materials;
				}
			}

			updatedMaterials = true;
		}
	}

}
