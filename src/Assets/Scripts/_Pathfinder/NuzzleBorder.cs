/*
 * Shifts path points relative to nearby colliders. For each point, the eight compass directions
 * are probed with SimplePath.ColliderDistance, capped at twice size. The direction with the
 * smallest value wins, and the point moves along it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class NuzzleBorder {

	static Vector2[] directions = new Vector2[] {
		new Vector2(1, 0),
		new Vector2(1, 1),
		new Vector2(0, 1),
		new Vector2(-1, 1),
		new Vector2(-1, 0),
		new Vector2(-1, -1),
		new Vector2(0, -1),
		new Vector2(1, -1),
	};

	static Vector2[] pointByDir = new Vector2[] {
		new Vector2(1, 0),
		new Vector2(0.7f, 0.7f),
		new Vector2(0, 1),
		new Vector2(-0.7f, 0.7f),
		new Vector2(-1, 0),
		new Vector2(-0.7f, -0.7f),
		new Vector2(0, -1),
		new Vector2(0.7f, -0.7f),
	};

	public static Vector2 Nuzzle(Vector2 point, float size) {
		int dirIndex = -1;
		float minDist = size * 2;
		for(int i = 0;i < 8;i++) {
			float dist = SimplePath.ColliderDistance(directions[i], point, size * 2);
			if(dist < minDist) {
				minDist = dist;
				dirIndex = i;
			}
		}
		if(dirIndex >= 0) {
			// Moves by the found distance minus half of size: with size 0.35 and 0.5 found along
			// +x, the point shifts 0.325 to the right.
			return point + pointByDir[dirIndex] * (minDist - size / 2);
		}
		return point;
	}

	/// <summary>
	/// Only the first maxPoints points of the path are processed and returned.
	/// </summary>
	public static List<Vector2> Nuzzle(List<Vector2> path, float size, int maxPoints) {
		List<Vector2> res = new List<Vector2>();
		int count = path.Count;
		if(count > maxPoints) {
			count = maxPoints;
		}
		for(int i = 0;i < count;i++) {
			res.Add(Nuzzle(path[i], size));
		}
		return res;
	}
}
