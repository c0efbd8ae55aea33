/*
 * Keeps the splash up for splashTime seconds, then loads StartScene through a delayed Invoke by
 * method name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScene : MonoBehaviour {

	public float splashTime = 1f;
	
	void NextScene()
	{
		SceneManager.LoadScene("StartScene");
	}

	// Use this for initialization
	void Start () {
		Invoke("NextScene", splashTime);
	}
}
