/*
 * Builds a line from a stream of input positions while keeping it on walkable ground. OnFirstPoint
 * resets the line. OnNextPoint either appends each position directly or routes around obstacles
 * with Pathfinder2D. Every step raises an eOnDrawPoint event. lastPoint, lastDirection and
 * isWalkable carry state between calls, so OnFirstPoint must come before OnNextPoint. Update only
 * drives a test run.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathfinderController : MonoBehaviour {
    public static string eOnDrawPoint = "eOnPoint";
    public bool testEnable, testStatic;
    int curMiddlePoint;
    bool firstPoint;

    public Transform from;
    public Transform[] middle;
    public Transform to;

    public GameObject pathPointPrefab;
    public System.Action pfnOnStart;
    public System.Action pfnOnStop;
    public System.Action pfnOnDraw;
    
    public bool showMap = true;
    public List<Vector2> linePoints;
    public float lineWidth = 0.2f;
    public float lineStep = 0.3f;
    public float pathfinderStep = 0.2f;
    public int pathfindeMaxPoints = 4;

    public float accuracyDirection = 0.1f;

    Vector2 lastPoint;
    Vector2 lastDirection;
    bool isWalkable;

    /// <summary>
    /// Test driver: the first enabled frame starts at from. After that, testStatic feeds one middle
    /// point per frame and adds to with the last one; otherwise to is fed every frame. Turning
    /// testEnable off rearms the start.
    /// </summary>
    void Update() {
        
        if(testEnable) {
            if(!firstPoint) {
                firstPoint = true;
                curMiddlePoint = 0;
                OnFirstPoint(from.position);
            } else if(testStatic) {
                if(curMiddlePoint < middle.Length) {
                    if(curMiddlePoint == middle.Length - 1) {
                        OnNextPoint(middle[curMiddlePoint].position);
                        OnNextPoint(to.position);
                    } else {
                        OnNextPoint(middle[curMiddlePoint].position);
                    }
                    curMiddlePoint++;
                }
                
            } else {
                OnNextPoint(to.position);
            }
            if(showMap) {
                Pathfinder2D.DrawMap();
            }
        } else if(firstPoint) {
            firstPoint = false;
        }
    }
    /// <summary>
    /// Debug view: replaces every TestPoint object in the scene with a fresh prefab instance at
    /// each line point.
    /// </summary>
    void DrawLinePoints() {
        TestPoint[] tp = (TestPoint[])FindObjectsOfType(typeof(TestPoint));
        foreach(TestPoint p in tp) {
            DestroyImmediate(p.gameObject);
        }
        foreach(Vector2 p in linePoints) {
            Instantiate(pathPointPrefab, p, pathPointPrefab.transform.rotation);
        }
    }

    public void OnFirstPoint(Vector2 point) {
        linePoints = new List<Vector2>();
        if(SimplePath.isWalkablePosition(point, lineWidth)) {
            linePoints.Add(point);
            OnLineFirstpoint(point);
            isWalkable = true;
        } else {
            isWalkable = false;
        }
        EventManager.SetEvent(eOnDrawPoint, new DrawPointEvent(point, isWalkable, DrawPointEvent.DrawPointEventState.start));
        // Recorded even when the start is blocked, so OnNextPoint can search for a first line
        // point from here.
        lastPoint = point;
    }

    public void OnLastPoint(Vector2 point) {

        // The stop callback fires only if a line was started, but the stop event is always raised.
        if(pfnOnStop != null && linePoints.Count > 0) {
            pfnOnStop();
        }
        EventManager.SetEvent(eOnDrawPoint, new DrawPointEvent(point, isWalkable, DrawPointEvent.DrawPointEventState.stop));
    }
    public void OnLineFirstpoint(Vector2 point) {
        if(testEnable && linePoints.Count > 0) {
            DrawLinePoints();

        }
        if(pfnOnStart != null) {
            pfnOnStart();
        }
    }
    public void OnLinePointsChange() {
        if(testEnable && linePoints.Count > 0) {
            DrawLinePoints();
        }
        if(pfnOnDraw != null) {
            pfnOnDraw();
        }
    }

    public void AddPoint(Vector2 point) {
        // Expects at least one point already in the line. Points within 0.1 of the end are
        // ignored. When the new direction matches lastDirection within accuracyDirection, the end
        // point is moved instead of a new one being appended, so a straight run stays one segment.
        if(linePoints.Count > 0 && Vector2Helper.Equal(linePoints.Last(), point, 0.1f)) return;
        if(linePoints.Count == 1) {
            lastDirection = SimplePath.Dirrection(linePoints[0], point);
            linePoints.Add(point);

        } else {
            Vector2 curDirection = SimplePath.Dirrection(linePoints.Last(), point);
            if(Vector2Helper.Equal(curDirection, lastDirection, accuracyDirection)) {
                linePoints[linePoints.Count - 1] = point;
            } else {
                linePoints.Add(point);
            }
            lastDirection = curDirection;
        }
    }
    public void OnNextPoint(Vector2 point) {

        // Inputs within lineStep of lastPoint change nothing but still raise a next event with the
        // previous isWalkable.
        if(!Vector2Helper.Equal(lastPoint, point, lineStep)) {

            if(linePoints.Count == 0) {
                // With no line yet, GetFirstPoint may fill linePoints between the previous and
                // current input; on success the line starts.
                if(SimplePath.GetFirstPoint(linePoints, lastPoint, point, lineWidth)) {
                    lastPoint = linePoints.Last();
                    OnLineFirstpoint(lastPoint);
                    isWalkable = true;
                } else {
                    isWalkable = false;
                }
            }
            if(linePoints.Count != 0) {
                if(SimplePath.IsSimple(linePoints.Last(), point, lineWidth)) {
                    isWalkable = true;
                    AddPoint(point);
                    OnLinePointsChange();
                } else {
                    isWalkable = false;
                    // Blocked segment: the detour goes through NuzzleBorder with a widened margin
                    // and is cut to pathfindeMaxPoints. isWalkable stays false even when a detour
                    // is found, and a null result adds nothing.
                    List<Vector2> additionalPath = Pathfinder2D.FindPath(linePoints.Last(), point, pathfinderStep);
                    if(additionalPath != null) {
                        additionalPath = NuzzleBorder.Nuzzle(additionalPath, lineWidth + 0.15f, pathfindeMaxPoints);
                        foreach(Vector2 p in additionalPath) {
                            AddPoint(p);

                        }
                        OnLinePointsChange();
                    }
                }
            }

            lastPoint = point;
        }
        EventManager.SetEvent(eOnDrawPoint, new DrawPointEvent(point, isWalkable, DrawPointEvent.DrawPointEventState.next));
    }
}
