/*
 * Carries one drawn point to eOnDrawPoint listeners: its position, whether it was walkable, and
 * whether drawing starts, stops or continues.
 */
using UnityEngine;

public class DrawPointEvent {
    public enum DrawPointEventState { start, stop, next };

    public DrawPointEvent(Vector2 position, bool isWalkable, DrawPointEventState state) {
        this.position = position;
        this.isWalkable = isWalkable;
        this.state = state;
    }
    public Vector2 position;
    public bool isWalkable;
    public DrawPointEventState state;
}
