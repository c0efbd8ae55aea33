/*
 * Button handler that moves the ScrollMenu singleton to this point's number.
 */
using UnityEngine;

public class PointMenu : MonoBehaviour {
	public int number;
	public void OnClick() {
		Singleton<ScrollMenu>.instance.SetPosition(number);
	}
}
