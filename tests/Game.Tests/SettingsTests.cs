/*
 * Exercises the settings panel and its sliding variant, help visibility by level, the magnifier
 * button and lens, and the sound manager's music and effects. It also covers the Escape exit and
 * the more-games, screen-size, share and analytics views. Each test builds only the components it
 * needs with Make. It drives them with frames, seconds, a held mouse or key presses, and captures
 * logged output with Log.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : Play
{
	static SettingsPanel Panel()
	{
		SettingsPanel p = Make<SettingsPanel>("Settings", typeof(Animator));
		p.music = Make<Button>("Music"); p.sound = Make<Button>("Sound");
		return p;
	}

	// the pen, its magnifier and an obstacle where strokes start
	static GameObject LensPen()
	{
		MainCamera();
		DrawLineManager d = Make<DrawLineManager>("Pen", typeof(PathfinderController), typeof(InputSystem));
		d.menuPosition = new GameObject("Menu").transform;
		d.menuPosition.position = new Vector3(0, -4);
		Make<BoxCollider2D>("Box");
		LensCamera lens = Make<LensCamera>("Lens");
		lens.vewImage = new GameObject("View");
		lens.vewImage.SetActive(false);
		d.extCamera = lens.gameObject;
		d.extCamera.SetActive(false);
		// 400,240 is the centre of the 800x480 screen, which the camera at (0,0,-10) maps to the
		// origin where the Box collider sits.
		Input.mousePosition = new Vector3(400, 240);
		return lens.vewImage;
	}

	static void Hold(bool held) { Input.mouseHeld = held; Frames(1); }

	[Fact]
	public void SettingsPanelOpensClosesAndFlipsMusicAndSound()
	{
		SoundManager sm = Sounds();
		PlayerData.LoadData();
		GameController gc = Make<GameController>("GameController");
		SettingsPanel p = Panel();
		p.panelButtons = new[] { Make<Button>("Home") };
		Frames(1);
		p.OnSettings();
		// Opening flags the GameController and makes the panel's buttons non-interactable; a
		// second OnSettings closes it and undoes both.
		Assert.True(p.isOpen() && gc.isSettingsOpen);
		Assert.False(p.panelButtons[0].interactable);
		p.OnSettings();
		Assert.False(p.isOpen() || gc.isSettingsOpen);
		Assert.True(p.panelButtons[0].interactable && sm.music[0].isPlaying);
		// Close also shuts a panel that OnSettings opened.
		p.OnSettings(); p.Close();
		Assert.True(p.panelButtons[0].interactable && !gc.isSettingsOpen);
		p.OnMusic(); p.OnSound();
		Assert.False(sm.music[0].isPlaying || PlayerData.isMusik || PlayerData.isSound || p.music.interactable || p.sound.interactable);
		// Both tags are stored as 0; a missing tag would read as 1, and the sum would not be 0.
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerData.isMusikTag, 1) + PlayerPrefs.GetInt(PlayerData.isSoundTag, 1));
		p.OnMusic();
		Assert.True(sm.music[0].isPlaying && p.music.interactable);
	}

	[Theory]
	[InlineData(LevelsWorlds.ground, 2, false)]
	[InlineData(LevelsWorlds.ground, 3, true)]
	[InlineData(LevelsWorlds.underwater, 1, true)]
	public void HelpHiddenOnGroundLevels1And2(LevelsWorlds world, int level, bool shown)
	{
		GameController.curWorld = world; GameController.curLevel = level;
		SettingsPanel p = Panel();
		p.help = new GameObject("Help");
		// The help object starts in the opposite state, so the assert shows that the panel set it.
		p.help.SetActive(!shown);
		Frames(1);
		Assert.Equal(shown, p.help.activeSelf);
	}

	[Fact]
	public void PanelType2SlidesTurningItsButton()
	{
		SoundManager sm = Sounds();
		SettingsPanelType2 p = Make<SettingsPanelType2>("Panel", typeof(RectTransform));
		p.openPosition = 100;
		p.buttonSettings = Make<RectTransform>("Button");
		p.music = Make<Button>("Music"); p.sound = Make<Button>("Sound");
		p.playButton = Make<Button>("Play");
		// Chained assignment: the play button and haveRecordedVideo both start false.
		p.playButton.interactable = GameController.haveRecordedVideo = false;
		Frames(1);
		RectTransform rt = (RectTransform)p.transform;
		Transform b = p.buttonSettings;
		p.SwitchState();
		Frames(10);
		Assert.InRange(rt.anchoredPosition.x, 1f, 99f);
		// Ten frames into the slide the panel sits between its ends and the button has turned to
		// 320 degrees.
		Assert.Equal(320, b.eulerAngles.z, 1);
		Seconds(1.1f);
		float z = b.eulerAngles.z;
		Assert.Equal(100f, rt.anchoredPosition.x);
		Frames(5);
		// Once the slide ends the button stops turning.
		Assert.Equal(z, b.eulerAngles.z);
		p.SwitchState();
		Seconds(1.1f);
		Assert.Equal(0f, rt.anchoredPosition.x);
		Assert.Equal(0, Math.Round(b.eulerAngles.z) % 360);
		p.OnMusic(); p.OnSound(); p.EnablePlayButton();
		// PlayerData's statics were reset to false, so one flip each turns music and sound on.
		Assert.True(PlayerData.isMusik && PlayerData.isSound && sm.music[0].isPlaying && p.music.interactable && p.sound.interactable);
		Assert.True(p.playButton.interactable && GameController.haveRecordedVideo);
	}

	[Fact]
	public void MagnifierButtonSwitchesThePensMagnifier()
	{
		Make<GameController>("GameController");
		MagnifierButton b = Make<MagnifierButton>("Magnifier");
		b.image = Make<Image>("Image");
		b.enableColor = Color.green; b.disableColor = Color.red;
		GameObject view = LensPen();
		Frames(1);
		Assert.Equal(Color.green, b.image.color);
		Hold(true);
		// With the magnifier setting off, holding the mouse over the Box shows the view, and
		// releasing hides it.
		Assert.True(view.activeSelf);
		Hold(false);
		Assert.False(view.activeSelf);
		b.OnClick();
		Assert.True(PlayerData.isMagnifier && b.image.color == Color.red);
		// OnClick sets isMagnifier and stores 1 under its tag.
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.isMagnifierTag));
		Hold(true);
		Assert.False(view.activeSelf || GameObject.Find("Lens"));
	}

	[Fact]
	public void LockedMagnifierShowsNoView()
	{
		GameObject view = LensPen();
		Frames(1);
		// Unlike the test above there is no GameController, and lockMagnifier is still true from
		// Play: holding finds the lens, but its view stays hidden.
		Hold(true);
		Assert.True(GameObject.Find("Lens"));
		Assert.False(view.activeSelf);
	}

	[Fact]
	public void SoundManagerLivesOnAndPlaysTheNextTrack()
	{
		SoundManager sm = Sounds();
		SceneManager.LoadScene("StartScene");
		Frames(1);
		// After the scene load the first manager survives as the instance, and a second one reads
		// as null.
		Assert.True(Sounds() == null && sm && SoundManager.instance == sm);
		PlayerData.isMusik = true;
		sm.PlayMusik(true);
		sm.music[0].Stop();
		// With music on and the track stopped, a track starts again once the 30-second clip length
		// has passed.
		Seconds(30);
		Assert.True(sm.music[0].isPlaying);
		sm.PlayMusik(false);
		// After PlayMusik(false) nothing restarts.
		Seconds(60);
		Assert.False(sm.music[0].isPlaying);
		sm.PlayMusik(true);
		PlayerData.isMusik = false;
		sm.music[0].Stop();
		// With isMusik false nothing restarts either.
		Seconds(30);
		Assert.False(sm.music[0].isPlaying);
	}

	[Fact]
	public void MusicPlaysARandomTrackAndStopsIt()
	{
		SoundManager sm = Sounds();
		sm.music = new[] { sm.music[0], sm.gameObject.AddComponent<AudioSource>() };
		sm.music[1].clip = sm.music[0].clip;
		var played = new System.Collections.Generic.HashSet<AudioSource>();
		// Over twenty rounds each start plays exactly one of the two tracks and each stop silences
		// both; across the rounds both tracks get picked.
		for (int i = 0; i < 20; i++)
		{
			sm.PlayMusik(true);
			played.Add(Assert.Single(sm.music, m => m.isPlaying));
			sm.PlayMusik(false);
			Assert.DoesNotContain(sm.music, m => m.isPlaying);
		}
		Assert.Equal(2, played.Count);
		PlayerData.isMusik = true;
		sm.PlayMusik(true);
		Seconds(300);
		sm.PlayMusik(false);
		Assert.DoesNotContain(sm.music, m => m.isPlaying);
	}

	[Fact]
	public void SoundsPlayOnlyWhileSoundIsOn()
	{
		SoundManager sm = Sounds();
		AudioClip c = new AudioClip();
		SoundManager.PlaySound(c); sm.PlayTruckMove(true);
		// isSound starts false, so neither the one-shot nor the truck sound plays.
		Assert.False(sm.sound.lastOneShot || sm.truckMove.isPlaying);
		PlayerData.isSound = true;
		SoundManager.PlaySound(c); sm.PlayTruckMove(true);
		Assert.True(sm.sound.lastOneShot == c && sm.truckMove.isPlaying);
		sm.PlayTruckMove(false);
		Assert.False(sm.truckMove.isPlaying);
	}

	[Fact]
	public void EscapeAsksTheSdkAndTheConfirmationQuits()
	{
		Make<GameExit>("Exit");
		Input.PressKey(KeyCode.Escape);
		Assert.Contains("AdsManager.OnExitButton", Log(() => Frames(1)));
		// The exit confirmation quits the application.
		Assert.False(Application.isPlaying);
	}

	[Fact]
	public void SmallViewsOpenShowShareAndLog()
	{
		MoreGamesDialog d = Make<MoreGamesDialog>("MoreGames");
		d.gameURLs = new[] { "a", "http://b" };
		Text t = Make<Text>("Size", typeof(ScreenSize));
		string log = Log(() =>
		{
			Frames(1);
			d.OnButtonInstall(1);
			ShareImage.Share();
			GameAnalitics.EventRestart(5);
			GameController.curWorld = LevelsWorlds.underwater;
			GameAnalitics.EventTouchHelp(5, true);
			GameAnalitics.EventDiscardHelp(5);
		});
		Assert.Equal("W: 800 H: 480", t.text);
		Assert.False(d.gameObject.activeSelf);
		// Level 5 logs as 5 on ground but as 1005 once the world is underwater.
		Assert.Equal("OpenURL http://b\nAnalytics RestartLevel {level=5}\nAnalytics EventTouchHelp {level=1005, isConnected=True}\nAnalytics EventDiscardHelp {level=1005}\n", log);
	}
}
