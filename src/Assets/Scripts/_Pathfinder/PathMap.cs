/*
 * Builds a walkability grid for the pathfinder between two points. It returns null when the end
 * point is blocked or either side would exceed 200 cells. Otherwise the grid covers both points
 * and the bounds of every collider that a circle cast along the straight path hits, padded by
 * three steps. startNode and endNode are then forced walkable.
 */
using UnityEngine;

public class PathMap {
	public Node startNode;
	public Node endNode;
	public int width;
	public int height;

	const int maxSize = 200;

	public Node[,] Build(Vector3 start, Vector3 end, float step) {
		if(!SimplePath.isWalkablePosition(end, step)) {
			return null;
		}
		Vector2 min = Vector2.Min(start, end);
		Vector2 max = Vector2.Max(start, end);
		foreach(RaycastHit2D hit in Physics2D.CircleCastAll(start, step, SimplePath.Dirrection(start, end), Vector2.Distance(start, end))) {
			Bounds b = hit.collider.bounds;
			min = Vector2.Min(min, b.min);
			max = Vector2.Max(max, b.max);
		}
		min -= Vector2.one * step * 3;
		max += Vector2.one * step * 3;
		// For start (0,0), end (4,0), step 0.5 and no hits, the bounds run -1.5..5.5 by -1.5..1.5,
		// giving width 15 and height 7.
		width = Mathf.CeilToInt((max.x - min.x) / step) + 1;
		height = Mathf.CeilToInt((max.y - min.y) / step) + 1;
		if(width > maxSize || height > maxSize) {
			return null;
		}

		Node[,] map = new Node[width, height];
		for(int y = 0; y < height; y++) {
			for(int x = 0; x < width; x++) {
				float xCoord = min.x + x * step;
				float yCoord = min.y + y * step;
				// A cell counts as free only if a circle of radius step around it touches no
				// collider.
				bool walkable = SimplePath.isWalkablePosition(new Vector2(xCoord, yCoord), step * 2);
				map[x, y] = new Node(x, y, yCoord, x + y * width, xCoord, 0f, walkable);
			}
		}
		startNode = NodeAt(map, min, start, step);
		endNode = NodeAt(map, min, end, step);
		startNode.walkable = true;
		endNode.walkable = true;
		return map;
	}

	Node NodeAt(Node[,] map, Vector2 min, Vector2 point, float step) {
		int x = Mathf.Clamp(Mathf.RoundToInt((point.x - min.x) / step), 0, width - 1);
		int y = Mathf.Clamp(Mathf.RoundToInt((point.y - min.y) / step), 0, height - 1);
		return map[x, y];
	}
}
