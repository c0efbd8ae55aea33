/*
 * Checks that the splash loads StartScene only after its splashTime has passed, and that the
 * splash is destroyed with the old scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SplashTests : Play
{
	[Fact]
	public void SplashLoadsStartSceneAfterItsTime()
	{
		SplashScene splash = Make<SplashScene>("Splash");
		splash.splashTime = 0.5f;
		Seconds(0.4f);
		Assert.NotEqual("StartScene", SceneManager.GetActiveScene().name);
		Seconds(0.2f);
		Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
		Assert.True(splash == null);
	}
}
