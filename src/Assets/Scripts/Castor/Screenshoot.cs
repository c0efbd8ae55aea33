/*
 * Captures the rendered screen into a texture on request and fades in its preview. Setting grab
 * makes the next post-render read the whole screen into a new RGB24 texture that replaces the
 * previous one. The capture becomes the image's sprite and grab is cleared, so each request yields
 * one capture.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Screenshoot : Singleton<Screenshoot>
{
	public bool grab;
	public Image img;
	public Image doneIco;

	public Transform endPosition;

	public Texture2D tex
	{
		get;
		private set;
	}

	void OnPostRender()
	{
		int width = Screen.width;
		int height = Screen.height;

		if (grab) {
			if (tex) Destroy (tex);
			tex = new Texture2D (width, height, TextureFormat.RGB24, false);
			tex.ReadPixels (new Rect (0, 0, width, height), 0, 0, false);
			tex.Apply ();

			if (img) {
				img.sprite = Sprite.Create (tex, new Rect (0, 0, width, height), new Vector2 (0.4f, 0.4f));
			}
			grab = false;
		}
	}
	
	public void ShowScreenshoot() {
		img.DOFade (1f, 0.5f);
		doneIco.DOFade (1f, 0.5f);
	}

	public void SaveScreenhot () {
	}
}
