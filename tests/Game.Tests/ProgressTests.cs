/*
 * Checks that player progress and settings survive a save and reload, and that localized texts
 * fall back to English for an unknown language. The progress test loads the defaults and edits
 * levels, stars and flags. It then saves PlayerPrefs, resets the engine and loads again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : Play
{
	[Fact]
	public void ProgressAndSettingsLastToTheNextRun()
	{
		SoundManager sound = Sounds();
		PlayerData.LoadData();
		// Every world starts with level 1 open and level 2 closed.
		foreach (LevelData[] world in new[] { PlayerData.levelsData, PlayerData.underwaterLevelsData, PlayerData.spaceLevelsData, PlayerData.sQuestLevelsData })
		{
			Assert.Equal(LevelAccessType.open, world[1].access);
			Assert.Equal(LevelAccessType.close, world[2].access);
		}
		Assert.True(PlayerData.isMusik && PlayerData.isSound && !PlayerData.isMagnifier);
		Assert.True(sound.music[0].isPlaying);

		PlayerData.levelsData[1].access = LevelAccessType.done;
		PlayerData.levelsData[1].stars = 3;
		PlayerData.underwaterLevelsData[2].access = LevelAccessType.open;
		PlayerData.spaceLevelsData[1].stars = 2;
		PlayerData.sQuestLevelsData[1].stars = 1;
		PlayerData.goldStars = 7;
		PlayerData.isMusik = false;
		PlayerData.isSound = false;
		PlayerData.isMagnifier = true;
		// Saved before Engine.Reset so the second LoadData has these edits to read back.
		PlayerPrefs.Save();

		Engine.Reset();
		PlayerData.LoadData();
		Assert.Equal(LevelAccessType.done, PlayerData.levelsData[1].access);
		Assert.Equal(LevelAccessType.open, PlayerData.underwaterLevelsData[2].access);
		Assert.Equal(LevelAccessType.close, PlayerData.levelsData[2].access);
		Assert.Equal(LevelAccessType.close, PlayerData.spaceLevelsData[2].access);
		// The three edited levels give 3 + 2 + 1 = 6 stars; the 7 gold stars are not part of that
		// count.
		Assert.Equal(6, PlayerData.AllPlayerStarsCount());
		Assert.Equal(3, PlayerData.StarsCount(PlayerData.levelsData));
		Assert.Equal(7, PlayerData.goldStars);
		Assert.True(!PlayerData.isMusik && !PlayerData.isSound && PlayerData.isMagnifier);
	}
}

public class LanguageTests : Play
{
	[Fact]
	public void TextsTakeTheirEnglishValuesAndAnUnknownLanguageKeepsEnglish()
	{
		// "xx" is not a known language, so texts take their English values.
		Make<Localizator>("Localizator").language = "xx";
		Text early = Make<Text>("Early");
		early.text = "Your needs further";
		early.gameObject.AddComponent<LocalizationText>();
		Frames(1);
		Assert.Equal("You need", early.text);
		// A second Localizator is gone within one frame, leaving a single instance.
		Make<Localizator>("Second");
		Frames(1);
		Assert.Single(Object.FindObjectsOfType<Localizator>());

		Text text = Make<Text>("Label");
		text.text = "Your needs further";
		text.gameObject.AddComponent<LocalizationText>();
		TextMesh mesh = Make<TextMesh>("Mesh");
		mesh.text = "Your do not have enought Gold Stars.";
		mesh.gameObject.AddComponent<LocalizationText>();
		Frames(10);
		Assert.Equal("You need", text.text);
		Assert.Equal("You do not have enough Gold Stars.", mesh.text);
		// An unknown key yields null.
		Assert.Null(Localizator.instance.GetText("no such key"));
	}
}
