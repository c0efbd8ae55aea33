/*
 * Covers drawn-line help recordings: strokes made in the game scene are recorded by
 * RecorderDrawLines, saved to Assets/Resources/Help/help<n>, read back, and replayed by the help
 * dialog as LineRenderers tagged HelpLines. Lines pulls the recorded point lists out of a
 * container, and Shown pulls the rendered positions from every HelpLines object, so a recording
 * and its replay compare as arrays of point lists. The tests set the static
 * GameController.curLevel and curWorld before opening help, because those choose the file number.
 * They also cover the cases where help must stay closed, the level-6 shift help, HelpPanel pausing
 * SpaceControll, and the conversion of Windows-1252 XML files to UTF-8.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelpTests : Play
{
	DrawLineManager draw;
	GameController game;
	GameObject dialog;

	/// <summary>
	/// Runs for every test instance, and Directory.CreateDirectory does nothing if the folder
	/// exists; the conversion test writes its output into Help/New.
	/// </summary>
	public HelpTests() => Directory.CreateDirectory("Assets/Resources/Help/New");

	void Scene()
	{
		draw = Pen();
		Make<DrawHelpLines>("Help").linePrefab = draw.DrawLinePrefab;
		Make<RecorderDrawLines>("Rec");
		Make<GameUIHandle>("UI");
		game = Make<GameController>("Game");
		game.helpDialog = Make<Image>("Dialog");
		dialog = game.helpDialog.gameObject;
		dialog.SetActive(false);
		dialog.AddComponent<HelpDialog>();
		Frames(1);
	}

	// a pen stroke from (-3, y) bending up to (3, y + 1); held at its end unless end
	static void Stroke(float y, bool end = true)
	{
		Input.mouseHeld = true;
		// x runs from -3 in 0.1 steps up to about 3, one frame each; y stays flat for x <= 0 and
		// then rises by x/3, reaching y + 1 at x = 3.
		for (float x = -3; x <= 3; x += 0.1f) { Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y + (x > 0 ? x / 3 : 0), 0)); Frames(1); }
		// With end false the mouse stays held after the last point, so the stroke counts as still
		// being drawn.
		Input.mouseHeld = !end;
		Frames(1);
	}

	static List<Vector3>[] Lines(LinesContainer c) => c.lines.Select(l => l.line).ToArray();
	/// <summary>
	/// Positions are read in index order through GetPosition, giving lists that compare directly
	/// with recorded lines.
	/// </summary>
	static List<Vector3>[] Shown() => GameObject.FindGameObjectsWithTag("HelpLines").Select(g => { var r = g.GetComponent<LineRenderer>(); return Enumerable.Range(0, r.positionCount).Select(r.GetPosition).ToList(); }).ToArray();

	[Fact]
	public void DrawnLinesAreRecordedSavedAndReadBack()
	{
		Scene();
		Stroke(0);
		Stroke(2);
		RecorderDrawLines rec = RecorderDrawLines.instance;
		var drawn = Lines(rec.container);
		Assert.Equal(2, drawn.Length);
		// The latest recording must equal the controller's last line, with z set to 0.
		Assert.Equal(draw.pController.linePoints.Select(v => (Vector3)v), drawn[1]);
		// SaveLines(7) is expected to write help7 with no file extension, and ReadLines(7) to load
		// the same two lines back into the container.
		rec.SaveLines(7);
		Assert.True(File.Exists("Assets/Resources/Help/help7"));
		rec.ReadLines(7);
		Assert.Equal(drawn, Lines(rec.container));
	}

	[Fact]
	public void HelpDialogShowsRecordedLinesUntilClosed()
	{
		Scene();
		Stroke(0);
		Stroke(2);
		RecorderDrawLines.instance.SaveLines(3);
		var drawn = Lines(RecorderDrawLines.instance.container);
		// The level number matches the saved help3, so the help button replays that file.
		GameController.curLevel = 3;
		GameUIHandle.instance.OnButtonHelp();
		Frames(1);
		// An open dialog must lock pen input and show both recorded lines.
		Assert.True(dialog.activeSelf && draw.lockInput);
		Assert.Equal(drawn, Shown());
		// Escape is expected to close the dialog like OnCloseHelp: input unlocked and every
		// HelpLines object gone.
		Input.PressKey(KeyCode.Escape);
		Frames(1);
		Assert.False(dialog.activeSelf || draw.lockInput);
		Assert.Empty(Shown());
		game.ShowHelpDialod(true);
		Assert.Equal(drawn, Shown());
		GameUIHandle.instance.OnCloseHelp();
		Assert.False(dialog.activeSelf || draw.lockInput);
		Assert.Empty(Shown());
	}

	[Fact]
	public void UnderwaterHelpIsNumberedFrom1001()
	{
		Scene();
		Stroke(0);
		// Underwater level 1 reads help1001, which is 1000 plus the level number, so one line is
		// shown.
		RecorderDrawLines.instance.SaveLines(1001);
		GameController.curWorld = LevelsWorlds.underwater;
		GameController.curLevel = 1;
		game.ShowHelpDialod(true);
		Assert.Single(Shown());
	}

	[Fact]
	public void HelpStaysClosedWhileDrawingAndAfterTheWin()
	{
		Scene();
		// The mouse is still held, so ShowHelpDialod(true) must not open the dialog mid-stroke.
		Stroke(0, false);
		game.ShowHelpDialod(true);
		Assert.False(dialog.activeSelf);
		Input.mouseHeld = false;
		Frames(1);
		// Builds what the win needs (sounds, counter, screenshot, win dialog) so that firing
		// eOnTarget can lead to the win; four seconds later help must still refuse to open.
		Sounds();
		Make<EndGameCounter>("Counter", typeof(RectTransform), typeof(Text));
		Screenshoot shot = Make<Screenshoot>("Shot");
		shot.img = shot.doneIco = Make<Image>("Img");
		WinDialog win = Make<WinDialog>("Win");
		win.stars = new GameObject("Stars");
		game.winDialog = win.gameObject;
		GameController.curLevel = 3;
		Frames(1);
		EventManager.SetEvent(TargetPosition.eOnTarget, null);
		Seconds(4);
		game.ShowHelpDialod(true);
		Assert.False(dialog.activeSelf);
	}

	[Fact]
	public void ShiftHelpOpensAtLevel6OnceAndLaterOnlyUntilShown()
	{
		Scene();
		// Opens makes a fresh HelpShiftControl for the given level, checks that the dialog is
		// still closed at 0.9 s, reads its state at 1.1 s, then closes it and checks that closing
		// also unlocks input.
		bool Opens(int level)
		{
			GameController.curLevel = level;
			HelpShiftControl h = Make<HelpShiftControl>("Shift");
			h.HelpDialog = new GameObject("ShiftDialog");
			h.HelpDialog.SetActive(false);
			Seconds(0.9f);
			Assert.False(h.HelpDialog.activeSelf);
			Seconds(0.2f);
			bool open = h.HelpDialog.activeSelf && draw.lockInput;
			h.OnClose();
			Assert.False(h.HelpDialog.activeSelf || draw.lockInput);
			return open;
		}
		// Whether help has been shown carries over between calls, so the order matters: level 7
		// opens, 8 does not, 6 opens, and 6 again does not.
		Assert.True(Opens(7));
		Assert.False(Opens(8));
		Assert.True(Opens(6));
		Assert.False(Opens(6));
	}

	[Fact]
	public void HelpPanelPausesSpaceControl()
	{
		MainCamera();
		SpaceControll control = Make<SpaceControll>("Control");
		control.arrowsView = new GameObject("Arrows");
		control.arrowsView.SetActive(false);
		Frames(1);
		GameObject panel = new GameObject("Panel");
		panel.AddComponent<HelpPanel>();
		// Moves presses at the screen point of the world origin for one frame and reports whether
		// SpaceControll showed its arrows; an active HelpPanel must keep them hidden.
		bool Moves()
		{
			Input.mousePosition = Camera.main.WorldToScreenPoint(Vector3.zero);
			Input.mouseHeld = true;
			Frames(1);
			bool on = control.arrowsView.activeSelf;
			Input.mouseHeld = false;
			Frames(1);
			return on;
		}
		Assert.False(Moves());
		panel.SetActive(false);
		Assert.True(Moves());
		panel.SetActive(true);
		Assert.False(Moves());
	}

	[Fact]
	public void ConvertRewritesA1252HelpFileAsUtf8()
	{
		var xml = new XmlSerializer(typeof(LinesContainer));
		var old = new LinesContainer();
		old.lines.Add(new LineRecord { line = new List<Vector3> { new Vector3(-1.25f, 2, 0), new Vector3(3, 0.5f, 0) } });
		// Writes an XML help file in the Windows-1252 encoding, under the same path the recorder
		// uses.
		using (var w = new StreamWriter("Assets/Resources/Help/help5", false, Encoding.GetEncoding(1252))) xml.Serialize(w, old);
		new LinesContainer().Convert(5);
		// Opening with FileShare.None throws IOException if another handle is still open, so this
		// checks that Convert closed its output file.
		File.Open("Assets/Resources/Help/New/help5.txt", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
		byte[] data = File.ReadAllBytes("Assets/Resources/Help/New/help5.txt");
		// The rewritten file must declare UTF-8 and deserialize to the same points as the
		// original.
		Assert.Contains("encoding=\"utf-8\"", Encoding.UTF8.GetString(data));
		Assert.Equal(Lines(old), Lines((LinesContainer)xml.Deserialize(new MemoryStream(data))));
	}
}
