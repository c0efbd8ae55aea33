/*
 * Rounds off sharp corners in a polyline by inserting short steps that turn the heading gradually.
 * Smothing measures each corner's turn between the incoming and outgoing directions. When the turn
 * exceeds angleStep by more than a tenth, it calls StepPoint repeatedly, which rotates the heading
 * with Rotate and advances shiftStep from the last output point. Both overloads run the same
 * algorithm, and the static step sizes apply to every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmoothingLine {

    public static float angleStep = 30f;
    public static float shiftStep = 0.005f;

    /// <summary>
    /// Standard 2D rotation by angle degrees; positive angles turn counterclockwise.
    /// </summary>
    public static Vector2 Rotate(Vector2 dir, float angle)
    {
        float radians = angle * Mathf.Deg2Rad;

        float cos = Mathf.Cos(radians);
        float sin = Mathf.Sin(radians);

        float nx = (cos * dir.x) - (sin * dir.y);
        float ny = (sin * dir.x) + (cos * dir.y);

        return new Vector2(nx, ny);
    }
    public static Vector2 Direction(Vector2 point0, Vector2 point1) {
        float distance = Vector2.Distance(point1, point0);
        return (point1 - point0) / distance;
    }

    /// <summary>
    /// Rotates dir in place, so the next call keeps turning from where this one stopped.
    /// </summary>
    static Vector2 StepPoint(Vector2 from, ref Vector2 dir, float angle) {
        dir = Rotate(dir, angle);
        return from + dir * shiftStep;
    }

    public static List<Vector3> Smothing(List<Vector3> input) {
        if(input == null)
            return new List<Vector3>();

        if(input.Count < 3)
            return input;

        // With angleStep 30, a is 33: a 32-degree corner is kept as is, while a 90-degree corner
        // gets 3 inserted points, each turning 30 degrees and lying 0.005 from the previous one.
        float a = (angleStep + angleStep / 10f);
        List<Vector3> res = new List<Vector3>();

        res.Add(input[0]);
        res.Add(input[1]);
        for(int i = 2; i < input.Count; i++) {
            Vector2 d1 = Direction(input[i - 2], input[i - 1]);
            Vector2 d2 = Direction(input[i - 1], input[i]);
            float angle = Vector2.Angle(d1, d2);
            if(angle > a) {
                int aSteps = (int)((angle / angleStep));
                // The cross product's z is positive when d2 lies counterclockwise of d1, which
                // picks the turn direction.
                int sign = Vector3.Cross(d1, d2).z > 0 ? 1 : -1;
                while(aSteps-- > 0) {
                    res.Add(StepPoint(res[res.Count - 1], ref d1, angleStep * sign));
                }
            }
            res.Add(input[i]);
        }
        return res;
    }
    public static List<Vector2> Smothing(List<Vector2> input) {

        if(input.Count < 3)
            return input;

        float a = (angleStep + angleStep / 10f);
        List<Vector2> res = new List<Vector2>();

        res.Add(input[0]);
        res.Add(input[1]);
        for(int i = 2; i < input.Count; i++) {
            Vector2 d1 = Direction(input[i - 2], input[i - 1]);
            Vector2 d2 = Direction(input[i - 1], input[i]);
            float angle = Vector2.Angle(d1, d2);
            if(angle > a) {
                int aSteps = (int)((angle / angleStep));
                int sign = Vector3.Cross(d1, d2).z > 0 ? 1 : -1;
                while(aSteps-- > 0) {
                    res.Add(StepPoint(res[res.Count - 1], ref d1, angleStep * sign));
                }
            }
            res.Add(input[i]);
        }
        return res;
    }
}
