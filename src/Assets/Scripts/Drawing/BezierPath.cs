/*
 * Smooths a polyline into cubic Bézier segments: Interpolate turns each pair of points into four
 * control points, and GetDrawingPoints2 samples every segment segmentSamples times. Interpolate
 * must run first, because the control list persists between calls; inputs with fewer than two
 * points pass through unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierPath
{
	public int segmentSamples = 10;

	List<Vector3> controlPoints = new List<Vector3>();

	public void Interpolate(List<Vector3> points, float scale)
	{
		controlPoints.Clear();
		if (points.Count < 2)
		{
			controlPoints.AddRange(points);
			return;
		}
		for (int i = 0; i < points.Count - 1; i++)
		{
			Vector3 prev = i > 0 ? points[i - 1] : points[i];
			Vector3 next = i + 2 < points.Count ? points[i + 2] : points[i + 1];
			controlPoints.Add(points[i]);
			// Each handle follows the chord between a point's neighbours times scale: for (0,0),
			// (1,0), (2,0) with scale 0.25, the handle after (1,0) sits at (1.5,0).
			controlPoints.Add(points[i] + (points[i + 1] - prev) * scale);
			controlPoints.Add(points[i + 1] - (next - points[i]) * scale);
		}
		controlPoints.Add(points[points.Count - 1]);
	}

	public List<Vector3> GetDrawingPoints2()
	{
		List<Vector3> drawingPoints = new List<Vector3>();
		if (controlPoints.Count < 4)
		{
			drawingPoints.AddRange(controlPoints);
			return drawingPoints;
		}
		// Two input points give 4 control points and 11 drawing points: 10 samples plus the end
		// point.
		for (int i = 0; i + 3 < controlPoints.Count; i += 3)
		{
			for (int s = 0; s < segmentSamples; s++)
			{
				drawingPoints.Add(Bezier(i, s / (float)segmentSamples));
			}
		}
		drawingPoints.Add(controlPoints[controlPoints.Count - 1]);
		return drawingPoints;
	}

	Vector3 Bezier(int i, float t)
	{
		float u = 1 - t;
		return u * u * u * controlPoints[i] + 3 * u * u * t * controlPoints[i + 1]
			+ 3 * u * t * t * controlPoints[i + 2] + t * t * t * controlPoints[i + 3];
	}
}
