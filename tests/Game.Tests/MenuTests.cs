/*
 * Tests the menu scenes: the start menu's sound toggles, reset and play button, the worlds screen
 * and its star messages, level icon states, opening a level into its world's scene, unlocking
 * levels with gold stars, and the tab and page scroll menus. The helpers build only the UI objects
 * each component needs, with Icon, Shop and Tabs wiring children by name. Go prepares sounds and
 * localization, lets one frame pass, then reloads PlayerData, so the later edits to PlayerData are
 * made on freshly loaded data. Scene changes are read through the active scene name after a frame.
 * Said joins the dialog text and both button labels with "|", so one comparison checks all three.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	/// <summary>
	/// Adds component T together with a Text and returns the Text, for components that write their
	/// output there.
	/// </summary>
	static Text Txt<T>() where T : Component => Make<T>("t", typeof(Text)).GetComponent<Text>();
	static string Said(PurchaseUI p) => p.dialog.dialogText.text + "|" + p.dialog.buttonGrayText.text + "|" + p.dialog.buttonBlueText.text;
	/// <summary>
	/// Reads the gold-star button of the open-level dialog, whose interactable state shows whether
	/// a star can be spent.
	/// </summary>
	static Button Gold(PurchaseUI p) => p.openLevelDialog.GetComponent<OpenLevelDialog>().byGoldStarButton;

	static void Go()
	{
		Sounds();
		Make<Localizator>("Loc");
		Frames(1);
		PlayerData.LoadData();
	}

	/// <summary>
	/// Builds a level icon with lock, done and stars children, the stars hidden; w defaults to the
	/// LevelsWorlds value 0.
	/// </summary>
	static LevelsUI Icon(GameObject parent, LevelsWorlds w = 0)
	{
		GameObject go = Child(parent, "ico");
		go.AddComponent<Button>();
		go.AddComponent<Text>();
		LevelsUI li = go.AddComponent<LevelsUI>();
		li.world = w;
		li.lockIco = Child(go, "lock");
		li.doneIco = Child(go, "done");
		li.stars = Child(go, "stars");
		li.stars.AddComponent<Text>();
		li.stars.SetActive(false);
		return li;
	}

	static PurchaseUI Shop()
	{
		PurchaseUI p = Make<PurchaseUI>("Purchase", typeof(Image));
		p.dialog = Make<DialogMessageUI>("dialog");
		p.dialog.dialogText = Make<Text>("t");
		p.dialog.buttonGrayText = Make<Text>("g");
		p.dialog.buttonBlueText = Make<Text>("b");
		p.shop = new GameObject("shop");
		p.shop.SetActive(false);
		p.openLevelDialog = new GameObject("open");
		p.openLevelDialog.SetActive(false);
		p.openLevelDialog.AddComponent<OpenLevelDialog>().byGoldStarButton = Make<Button>("gold");
		return p;
	}

	/// <summary>
	/// Two scroll menus, each with a content rect and two page points, plus one Tab per menu; the
	/// tab names come from the child count at the time each is added, and the tests later find them
	/// as tab0 and tab1.
	/// </summary>
	static TabPanel Tabs(out ScrollMenu ground, out ScrollMenu quest)
	{
		TabPanel t = Make<TabPanel>("Tabs");
		t.activeShift = 10;
		t.simpleScrollMenu = ground = Make<ScrollMenu>("s0");
		t.questScrollMenu = quest = Make<ScrollMenu>("s1");
		foreach (ScrollMenu s in new[] { ground, quest })
		{
			s.content = Child(s.gameObject, "content").AddComponent<RectTransform>();
			s.points = new[] { Make<Image>("p0"), Make<Image>("p1") };
			GameObject g = Child(t.gameObject, "tab" + t.transform.childCount);
			g.AddComponent<RectTransform>();
			g.AddComponent<Image>();
			g.AddComponent<Tab>().scroll = s.gameObject;
		}
		return t;
	}

	[Fact]
	public void StartMenu()
	{
		SoundManager sm = Sounds();
		StartMenuUI ui = Make<StartMenuUI>("StartMenu");
		ui.buttonMusik = Make<Button>("m");
		ui.buttonSound = Make<Button>("s");
		ui.creditsDialog = new GameObject("credits");
		Frames(1);
		// Music plays first; the two buttons switch music and sound off and leave both buttons not
		// interactable.
		Assert.True(sm.music[0].isPlaying && ui.buttonMusik.interactable);
		ui.OnMusikButton();
		ui.OnSoundButton();
		Assert.False(sm.music[0].isPlaying || ui.buttonMusik.interactable || ui.buttonSound.interactable);
		// Reloading shows that the off state was saved.
		PlayerData.LoadData();
		Assert.False(PlayerData.isMusik || PlayerData.isSound);
		ui.OnMusikButton();
		Assert.True(sm.music[0].isPlaying && PlayerData.isMusik);
		// OnCreditsDialog(false) hides the dialog and true shows it again.
		ui.OnCreditsDialog(false);
		bool closed = !ui.creditsDialog.activeSelf;
		ui.OnCreditsDialog(true);
		Assert.True(closed && ui.creditsDialog.activeSelf);
		PlayerData.goldStars = 3;
		// Reset is expected to delete the gold stars key from PlayerPrefs.
		ui.OnResetAllData();
		Assert.False(PlayerPrefs.HasKey(PlayerData.goldStarsTag));
		// AdsManager.Login logs its name with the object name, so the captured log proves that
		// Play logged in as StartMenu before switching to WorldsScene.
		Assert.Contains("AdsManager.Login StartMenu", Log(() => { ui.OnButtonPlay(); Frames(1); }));
		Assert.Equal("WorldsScene", Scene);
	}

	[Fact]
	public void WorldsScreen()
	{
		Go();
		PlayerData.levelsData[1].stars = 3;
		PlayerData.spaceLevelsData[1].stars = 2;
		PlayerData.goldStars = 4;
		Make<WorldsSceneUI>("Worlds");
		Text msg = Txt<StarsCountMsg>(), gold = Txt<NoGoldsStarsMessage>(), ground = Txt<StarsCountShow>(), space = Txt<StarsCountShow>();
		space.GetComponent<StarsCountShow>().world = LevelsWorlds.space;
		Frames(1);
		// The 3 + 2 stars set above fall short of 50 by 45, and 4 gold stars fall short of the 45
		// needed; the expected gold text contains a literal \r\n.
		Assert.Equal("You should have at least 50 stars! You need 45 more.", msg.text);
		Assert.Equal("You do not have enough Gold Stars. \r\nYou have 4, but need 45.", gold.text);
		Assert.Equal(("3", "2"), (ground.text, space.text));
		// Each world button must set GameController.curWorld and load that world's level-select
		// scene.
		foreach (var (w, scene) in new[] { (LevelsWorlds.ground, "LevelsScene"), (LevelsWorlds.underwater, "UnderwaterLevelsScene"), (LevelsWorlds.space, "SpaceLevelsScene") })
		{
			Make<WorldsSceneUI>("Worlds").OnWorldButton((int)w);
			Frames(1);
			Assert.Equal((w, scene), (GameController.curWorld, Scene));
		}
	}

	[Fact]
	public void LevelSelect()
	{
		Go();
		PlayerData.levelsData[2].access = LevelAccessType.done;
		PlayerData.levelsData[2].stars = 2;
		GameObject root = new GameObject("Levels");
		root.AddComponent<LevelsManager>();
		GameObject s1 = Child(root, "s1");
		LevelsUI[] icons = { Icon(s1), Icon(s1), Icon(Child(root, "s2")) };
		LevelsUI i16 = Icon(new GameObject("screen"));
		i16.transform.parent.gameObject.AddComponent<LevelsScreen>().from = 16;
		Make<LevelsPack>("pack").LevelIco = Engine.Prefab("packIco");
		Frames(1);
		// Icons are numbered in order across sections s1 and s2, giving 1 to 3, while the icon
		// under a LevelsScreen starting at 16 shows 16.
		Assert.Equal(new[] { "1", "2", "3", "16" }, icons.Append(i16).Select(i => i.GetComponent<Text>().text));
		// LevelsPack is expected to place 15 copies of its icon at distinct positions.
		Assert.Equal(15, GameObject.FindObjectsOfType<Transform>().Where(t => t.name == "packIco").Select(t => t.position).Distinct().Count());
		// Level 1 is open, level 2 shows done with "2" stars, and level 3 is locked and cannot be
		// clicked.
		Assert.True(!icons[0].lockIco.activeSelf && !icons[0].doneIco.activeSelf && icons[0].GetComponent<Button>().interactable);
		Assert.True(icons[1].doneIco.activeSelf && icons[1].stars.GetComponent<Text>().text == "2");
		Assert.True(icons[2].lockIco.activeSelf && !icons[2].GetComponent<Button>().interactable);
		Make<LevelsUIHandle>("handle");
		// Escape in LevelsUIHandle goes back to WorldsScene, which is checked after two frames;
		// OnButtonHome goes to StartScene.
		Input.PressKey(KeyCode.Escape);
		Frames(2);
		Assert.Equal("WorldsScene", Scene);
		Make<LevelsUIHandle>("handle").OnButtonHome();
		Frames(1);
		Assert.Equal("StartScene", Scene);
	}

	[Fact]
	public void OpenLevelStartsItsWorld()
	{
		Go();
		// Each world's level 1 icon opens that world's game scene and sets the level and world.
		foreach (var (w, scene) in new[] { (LevelsWorlds.ground, "GameLevelScene"), (LevelsWorlds.underwater, "UnderwaterScene"),
			(LevelsWorlds.space, "SpaceScene"), (LevelsWorlds.sQuest, "QuestOnTheGround") })
		{
			LevelsUI ico = Icon(new GameObject("s"), w);
			Frames(1);
			ico.OnLevel();
			Frames(1);
			Assert.Equal((1, w, scene), (GameController.curLevel, GameController.curWorld, Scene));
		}
		Text n = Txt<LevelNumberView>();
		Frames(1);
		// LevelNumberView is expected to show GameController.curLevel, which is 1 after the loop.
		Assert.Equal("1", n.text);
	}

	[Fact]
	public void UnlockLevel()
	{
		Go();
		PlayerData.goldStars = 1;
		PurchaseUI p = Shop();
		Make<LevelsUIHandle>("handle");
		Text left = Txt<GoldenStarsShow>();
		LevelsUI ico = Icon(new GameObject("s"));
		ico.levelNumber = 3;
		LevelsUI quest = Icon(new GameObject("q"), LevelsWorlds.sQuest);
		quest.levelNumber = 3;
		Frames(2);
		quest.transform.parent.gameObject.SetActive(false);
		Assert.Equal("1", left.text);
		// Clicking locked level 3 with one gold star leaves the gold button usable; spending the
		// star opens the level, leaves 0 gold, hides the dialog, and unlocks the icon.
		ico.OnLevel();
		p.ShowOpenLevelDialog();
		Assert.True(Gold(p).interactable);
		p.OnUseStar();
		GoldenStarsShow.instance.UpdateView();
		Assert.Equal((LevelAccessType.open, 0, "0"), (PlayerData.levelsData[3].access, PlayerData.goldStars, left.text));
		Assert.True(!ico.lockIco.activeSelf && ico.GetComponent<Button>().interactable && !p.openLevelDialog.activeSelf);
	}

	[Fact]
	public void UnlockWithoutGoldOffersShop()
	{
		Go();
		PurchaseUI p = Shop();
		Make<LevelsUIHandle>("handle");
		Frames(1);
		// The locked-level event with 3 picks the level to unlock without clicking an icon.
		EventManager.SetEvent(LevelsUI.eOnClickLockedLevel, 3);
		p.ShowOpenLevelDialog();
		// With no gold the button is disabled, spending leaves level 3 closed and shows the
		// shortfall message, and the blue Buy button opens the shop.
		Assert.False(Gold(p).interactable);
		p.OnUseStar();
		Assert.Equal(LevelAccessType.close, PlayerData.levelsData[3].access);
		Assert.Equal("You do not have enough gold stars: you have 0, but need 1.|Ok|Buy", Said(p));
		p.OnDialogButtonBlue();
		Assert.True(p.shop.activeSelf);
	}

	[Fact]
	public void TabsAndPages()
	{
		Go();
		PlayerData.lastOpenedLevel.level = 17;
		TabPanel t = Tabs(out ScrollMenu ground, out ScrollMenu quest);
		PointMenu point = Make<PointMenu>("point");
		Seconds(1);
		// With last opened level 17 the ground menu starts on its second page, with the content at
		// -800 and point 1 highlighted; the active tab sits raised by activeShift, 10.
		Assert.Equal((-800f, Color.gray, Color.white), (ground.content.anchoredPosition.x, ground.points[0].color, ground.points[1].color));
		Assert.True(ground.gameObject.activeSelf && !quest.gameObject.activeSelf);
		Assert.Equal((10f, 0f), (GameObject.Find("tab0").transform.position.y, GameObject.Find("tab1").transform.position.y));
		// The point button returns the menu to its first page, with the content at 0.
		point.OnClick();
		Seconds(1);
		Assert.Equal((0f, Color.white), (ground.content.anchoredPosition.x, ground.points[0].color));
		// 50 stars meet the quest requirement, so the tab opens with no dialog.
		PlayerData.levelsData[1].stars = 50;
		t.OnTabClick(1);
		Assert.True(quest.gameObject.activeSelf);
	}

	[Fact]
	public void QuestTabAsksForStarsThenGold()
	{
		Go();
		PlayerData.levelsData[1].stars = 10;
		PlayerData.goldStars = 30;
		PurchaseUI p = Shop();
		TabPanel t = Tabs(out ScrollMenu ground, out ScrollMenu quest);
		Frames(1);
		t.OnTabClick(1);
		// 10 stars leave 40 to go; Yes moves on to a gold check, 30 against 40, and Buy then opens
		// the shop and marks the quest as locked.
		Assert.Equal("You should have at least 50 stars! You need 40 more.|No|Yes", Said(p));
		Assert.False(quest.gameObject.activeSelf);
		p.OnDialogButtonBlue();
		Assert.Equal("You do not have enough gold stars: you have 30, but need 40.|Ok|Buy", Said(p));
		p.OnDialogButtonBlue();
		Assert.True(p.shop.activeSelf && PlayerData.isSQuestLock);
		PlayerData.goldStars = 45;
		// With 45 gold, Yes spends 40, leaving 5, unlocks the quest, switches to the sQuest world,
		// and shows the quest menu on its first page.
		t.OnTabClick(1);
		p.OnDialogButtonBlue();
		Assert.Equal((5, false, LevelsWorlds.sQuest), (PlayerData.goldStars, PlayerData.isSQuestLock, GameController.curWorld));
		Assert.True(quest.gameObject.activeSelf && !ground.gameObject.activeSelf && quest.points[0].color == Color.white);
	}
}
