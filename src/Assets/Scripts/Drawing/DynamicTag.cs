/*
 * An empty component whose presence alone marks a GameObject.
 */
using UnityEngine;

public class DynamicTag : MonoBehaviour
{
}
