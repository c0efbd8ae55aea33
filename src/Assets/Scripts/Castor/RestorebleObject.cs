/*
 * Captures and restores the state of a level's scene objects as a Base64 string. RestorebleObject
 * tags each shape with a type and an id derived from its position, and
 * SaveGameManager.UpdateShapesData collects those shapes next to the line entries added by
 * NewLineObject. ToString snapshots each handle's position and rotation and binary-serializes the
 * data. FromString deserializes it and rebinds handles to live objects, and RestoreObjects then
 * rebuilds lines and stars and moves the other objects back. Reading accepts only the types listed
 * in SavedDataBinder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RestorebleObject : MonoBehaviour {
	public long id;
	public GOType type;

	void Start() {
		// The id packs the position in tenths, truncated toward zero, with x in bits 16 to 31 and
		// y in bits 0 to 15. For position (1.25, 3.7), x = 12 and y = 37, giving 12 * 65536 + 37 =
		// 786469; a negative y keeps only its low 16 bits, so -1 becomes 65535.
		long x = (long)(transform.position.x * 10);
		long y = (long)(transform.position.y * 10);
		
		id = ((x << 16) & 0xFFFF0000) + (y & 0xFFFF);
	}
}

// Оболочка которую можно сохранить в PlayerPrefs
[Serializable]
public class SavedLevelData {
	public List<SaveGameObject> playObjects;
    public int starsCount;
	public SavedLevelData() {
		playObjects = new List<SaveGameObject>();
	}
}

// Класс для сохранения и восстановления игрового процесса 
public class SaveGameManager {
	public SavedLevelData savedData;

	public SaveGameManager() {
		savedData = new SavedLevelData ();
	}

	/// <summary>
	/// Keeps only line entries, so UpdateShapesData can replace every other entry with the shapes
	/// currently in the scene.
	/// </summary>
	List<SaveGameObject> ClearPlayObjects(List<SaveGameObject> po) {
		List<SaveGameObject> res = new List<SaveGameObject>();
		foreach (SaveGameObject obj in po) {
			if (obj.type == GOType.line) res.Add (obj);
		}
		return res;
	}

	/// <summary>
	/// Only objects tagged LevelShape that carry a RestorebleObject are recorded; their positions
	/// are filled in later by UpdateObjectsData.
	/// </summary>
	public void UpdateShapesData() {
		var shapes = GameObject.FindGameObjectsWithTag ("LevelShape");
		Debug.Log ("Save count = " + shapes.Length);
		savedData.playObjects = ClearPlayObjects (savedData.playObjects);
		foreach (var obj in shapes) {
			RestorebleObject ro = obj.GetComponent<RestorebleObject>();
			if	(ro != null) {
				SaveGameObject sgo = new SaveGameObject ();
				sgo.type = ro.type;
				sgo.id = ro.id;
				sgo.handle = obj;
				savedData.playObjects.Add(sgo);
			}
		}
        savedData.starsCount = GameController.countStars;
	}

	public void NewLineObject(List<Vector3> points, GameObject lHandle) {
		SaveGameObject sgo = new SaveGameObject ();
		sgo.handle = lHandle;
		sgo.type = GOType.line;
		sgo.AddPoints(points);
		savedData.playObjects.Add(sgo);
	}
	
	public void DestroyLineObjects () {
		foreach (SaveGameObject sgo in savedData.playObjects) {
			if (sgo.type == GOType.line) GameObject.Destroy(sgo.handle);
		}
	}
	
	void RestoreTransform (SaveGameObject sgo) {
		// The body is made kinematic while the transform is set and dynamic afterwards, so any
		// object with a Rigidbody2D ends up dynamic.
		if (sgo.handle != null) {
			Rigidbody2D r = sgo.handle.GetComponent<Rigidbody2D>();
			if (r != null) r.bodyType = RigidbodyType2D.Kinematic;
			sgo.handle.transform.position = new Vector3(sgo.x, sgo.y, sgo.handle.transform.position.z);
			sgo.handle.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, sgo.rotation));
			if (r != null) r.bodyType = RigidbodyType2D.Dynamic;
		}
	}

	void DestroyStarObjects() {
		var shapes = GameObject.FindGameObjectsWithTag ("LevelShape");
		foreach (var obj in shapes) {
			RestorebleObject ro = obj.GetComponent<RestorebleObject>();
			if (ro != null && ro.type == GOType.star) {
				GameObject.Destroy(obj);
			}
		}
	}

	public void DestroyRebuildObjects() {
		DestroyLineObjects();
		DestroyStarObjects();
	}

	public void RestoreObjects() {
		Debug.Log ("Restore objects count = " + savedData.playObjects.Count);
		// Existing lines and scene stars are destroyed first so the loop recreates them without
		// duplicates; other objects are reused and only moved.
		DestroyRebuildObjects();
		foreach (SaveGameObject sgo in savedData.playObjects) {
			if (sgo.type == GOType.line) {
				sgo.handle = Singleton<DrawLineManager>.instance.BuildLine (sgo);
			}
			else {
				if (sgo.type == GOType.star) {
                    UnityEngine.Object star_res = Resources.Load("Prefabs/Star");
                    if (star_res != null) {
                        sgo.handle = (GameObject)GameObject.Instantiate (star_res);
    					RestoreTransform (sgo);
                    }
				}
				else {
					RestoreTransform (sgo);
				}
			}
		}

        GameController.countStars = savedData.starsCount;
	}

	void UpdateObjectsData() {
		foreach (SaveGameObject sgo in savedData.playObjects) {
			if (sgo.handle != null) {
				Transform t = sgo.handle.transform;
				sgo.x = t.position.x;
				sgo.y = t.position.y;
				sgo.rotation = t.rotation.eulerAngles.z;
			}
		}
	}

	public override string ToString () {
		// Positions and rotations are read from the live handles just before serialization, so the
		// string reflects the scene at call time.
		UpdateObjectsData();
		
		byte[] buffer = ObjectToByteArray (savedData);
		return Convert.ToBase64String (buffer);
	}
	
	GameObject FindObjectById (long id) {
		foreach (SaveGameObject sgo in savedData.playObjects) {
			if ((sgo.type == GOType.figure) || (sgo.type == GOType.truck) || (sgo.type ==GOType.cargo)) {
				if (sgo.id == id) {
					return sgo.handle;
				}
			}
		}
		return null;
	}

	GameObject FindObjectByType(GOType type) {
		var shapes = GameObject.FindGameObjectsWithTag ("LevelShape");
		foreach (var obj in shapes) {
			RestorebleObject ro = obj.GetComponent<RestorebleObject>();
			if	((ro != null) && (ro.type == type)) {
				return obj;
			}
		}
		return null;
	}

	public void FromString (string sData) {
		byte[] data = Convert.FromBase64String (sData);
		
		SavedLevelData sb = (SavedLevelData)ByteArrayToObject (data);
		// This must run first, because FindObjectById searches the current savedData, which is
		// replaced by the decoded data only at the end. Trucks and cargo are matched to the first
		// scene object of their type, and figures to their stored id. Unmatched items keep a null
		// handle, which RestoreTransform skips.
		UpdateShapesData();
		Debug.Log ("FromString  = " + sb.playObjects.Count);
		foreach (SaveGameObject item in sb.playObjects) {
			if ((item.type == GOType.truck) || item.type == GOType.cargo) {
				item.handle = FindObjectByType(item.type);
			}
			else if (item.type == GOType.figure) item.handle = FindObjectById(item.id);
		}
		
		savedData = sb;
	}
	
	byte[] ObjectToByteArray (object obj) {
		if(obj == null) return null;
		var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		var ms = new System.IO.MemoryStream();
		bf.Serialize(ms, obj);
		return ms.ToArray();
	}

	object ByteArrayToObject( byte[] arrBytes ) {
		var memStream = new System.IO.MemoryStream();
		var binForm = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		binForm.Binder = new SavedDataBinder();
		memStream.Write( arrBytes, 0, arrBytes.Length );
		memStream.Seek( 0, System.IO.SeekOrigin.Begin );
		var obj = binForm.Deserialize( memStream );
		return obj;
	}

	// Разрешает при чтении только типы сохраняемых данных
	class SavedDataBinder : System.Runtime.Serialization.SerializationBinder {
		static readonly Type[] allowed = {
			typeof(SavedLevelData), typeof(SaveGameObject), typeof(LinePoint), typeof(GOType),
			typeof(List<SaveGameObject>), typeof(List<LinePoint>), typeof(SaveGameObject[]), typeof(LinePoint[])
		};

		/// <summary>
		/// Resolves the type from its assembly-qualified name. Any type that cannot be found or is
		/// not in the allowed list throws SerializationException, which aborts FromString.
		/// </summary>
		public override Type BindToType (string assemblyName, string typeName) {
			Type t = Type.GetType(typeName + ", " + assemblyName);
			if (t == null || Array.IndexOf(allowed, t) < 0) {
				throw new System.Runtime.Serialization.SerializationException("Unexpected type " + typeName);
			}
			return t;
		}
	}
}
