/*
 * Pairs a Rigidbody2D with a stored velocity; plain data, no logic.
 */
using UnityEngine;

public class DynamicObject
{
	public Rigidbody2D rb;
	public Vector2 velocity;
}
