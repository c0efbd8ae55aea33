/*
 * Serializable save records for scene objects: position, rotation, type, id and an optional
 * polyline stored as x/y pairs. AddPoints flattens Vector3 lists to 2D, and GetLinePoints rebuilds
 * them with z set to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Поинт - вектор сериализуемый и клонируемый
[Serializable]
public class LinePoint {
	public float x;
	public float y;
	
	public LinePoint (float x, float y) {
		this.x = x;
		this.y = y;
	}
}

// Базовый класс для сохраняемого объекта
[Serializable]
public class SaveGameObject  {
	public float x, y, rotation;
	public GOType type;
	public long id;

	public List<LinePoint> points;
	
	/// <summary>
	/// Keeps the live scene reference out of the serialized data.
	/// </summary>
	[NonSerialized]
	public GameObject handle;
	
	public void AddPoints(List<Vector3> vPoints) {
		points = new List<LinePoint>();
		foreach (Vector3 p in vPoints) {
			points.Add (new LinePoint(p.x, p.y));
		}
	}

	public List<Vector3> GetLinePoints() {
		List<Vector3> ret = new List<Vector3> ();
		
		// points must already be set, either by AddPoints or by deserialization.
		foreach (LinePoint lp in points) {
			ret.Add (new Vector3 (lp.x, lp.y, 0f));
		}
		return ret;				
	}
}
