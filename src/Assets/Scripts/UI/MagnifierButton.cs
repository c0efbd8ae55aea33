/*
 * Flips PlayerData.isMagnifier on click and tints the image: enableColor while the flag is false,
 * disableColor while it is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagnifierButton : Singleton<MagnifierButton> {

	public Color enableColor;
	public Color disableColor;

	public Image image;

	// Use this for initialization
	void Start () {
		ShowView();
	}

	void ShowView()
	{
		if(!PlayerData.isMagnifier)
		{
			image.color = enableColor;
		}
		else
		{
			image.color = disableColor;
		}
	}

	public void OnClick()
	{
		PlayerData.isMagnifier = !PlayerData.isMagnifier;
		ShowView();
	}

}
