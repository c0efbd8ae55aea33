using System.Collections.Generic;
using UnityEngine;

public static class SimplePath {

	static bool IsObstacle(Collider2D c) {
		return c != null && !c.isTrigger;
	}

	public static bool isWalkablePosition(Vector2 point, float width) {
		foreach(Collider2D c in Physics2D.OverlapCircleAll(point, width / 2)) {
			if(IsObstacle(c)) return false;
		}
		return true;
	}

	public static bool IsSimple(Vector2 from, Vector2 to, float width) {
		foreach(RaycastHit2D hit in Physics2D.CircleCastAll(from, width / 2, Dirrection(from, to), Vector2.Distance(from, to))) {
			if(IsObstacle(hit.collider)) return false;
		}
		return true;
	}

	public static bool GetFirstPoint(List<Vector2> points, Vector2 from, Vector2 to, float width) {
		float distance = Vector2.Distance(from, to);
		Vector2 dir = Dirrection(from, to);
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
		foreach(RaycastHit2D hit in Physics2D.RaycastAll(point, dir, max)) {
			if(IsObstacle(hit.collider)) return hit.distance;
		}
		return max;
	}
}
