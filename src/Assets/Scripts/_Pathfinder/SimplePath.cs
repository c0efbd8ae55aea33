/*
 * Physics2D queries for the pathfinder, each treating width as a circle diameter: a free-point
 * test, a clear-straight-line test, and a search along a segment for the first free point.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SimplePath {

	public static bool isWalkablePosition(Vector2 point, float width) {
		return Physics2D.OverlapCircleAll(point, width / 2).Length == 0;
	}

	public static bool IsSimple(Vector2 from, Vector2 to, float width) {
		return Physics2D.CircleCastAll(from, width / 2, Dirrection(from, to), Vector2.Distance(from, to)).Length == 0;
	}

	public static bool GetFirstPoint(List<Vector2> points, Vector2 from, Vector2 to, float width) {
		float distance = Vector2.Distance(from, to);
		Vector2 dir = Dirrection(from, to);
		// Steps a quarter width at a time: width 1 over distance 2 tries 9 points from 0 to 2 and
		// adds only the first free one.
		for(float d = 0; d <= distance; d += width / 4) {
			Vector2 p = from + dir * d;
			if(isWalkablePosition(p, width)) {
				points.Add(p);
				return true;
			}
		}
		return false;
	}

	public static Vector2 Dirrection(Vector2 a, Vector2 b) {
		return (b - a).normalized;
	}

	public static float ColliderDistance(Vector2 dir, Vector2 point, float max) {
		RaycastHit2D[] hits = Physics2D.RaycastAll(point, dir, max);
		return hits.Length > 0 ? hits[0].distance : max;
	}
}
