/*
 * Compares two vectors per axis within an inclusive tolerance.
 */
using UnityEngine;

public static class Vector2Helper {
	public static bool Equal(Vector2 a, Vector2 b, float accuracy) {
		return Mathf.Abs(a.x - b.x) <= accuracy && Mathf.Abs(a.y - b.y) <= accuracy;
	}
}
