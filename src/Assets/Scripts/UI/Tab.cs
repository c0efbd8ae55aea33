/*
 * Holds the scroll content that TabPanel shows while this tab is active.
 */
using UnityEngine;

public class Tab : MonoBehaviour {

	public GameObject scroll;
}
