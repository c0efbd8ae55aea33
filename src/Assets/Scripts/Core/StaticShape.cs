/*
 * Serializable record of a prefab path and a transform. Clone loads Prefabs/ plus that path from
 * Resources and instantiates it with the stored position, rotation and scale; if the prefab is not
 * found, it does nothing.
 */
using UnityEngine;

[System.Serializable]
public class StaticShape {


	[SerializeField]
	public string prefabPath;
	[SerializeField]
	public Vector3 position;
	[SerializeField]
	public Quaternion rotation;
	[SerializeField]
	public Vector3 scale;

	public void Clone()
	{
		Object go = Resources.Load("Prefabs/" + prefabPath);
		if(go != null)
		{
			GameObject shape = (GameObject) GameObject.Instantiate(go);
			shape.transform.position = position;
			shape.transform.rotation = rotation;
			shape.transform.localScale = scale;
		}
	}
}
