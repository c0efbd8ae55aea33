/*
 * Holds the static state that scenes share (current world, level, star count and restart count)
 * and drives the end of a level. Start subscribes to target, countdown and drawing events, and
 * OnDestroy removes them. When the cargo reaches the target, EndTheGame shows digits 1 to 3,
 * waiting for each digit's end event and aborting if a drop event arrives. After the third digit
 * it locks drawing input, raises eEndTheGame, records the level as done with its best star count,
 * unlocks further levels and opens the win dialog. Help can be toggled only before that point and
 * never during a draw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class GameController : Singleton<GameController> {

    /// <summary>
    /// Raised by EndTheGame after the countdown completes, as the win sequence begins.
    /// </summary>
    public static string eEndTheGame = "eEndTheGame";
    public static LevelsWorlds curWorld;
	/// <summary>
	/// Static, so the chosen level survives scene loads; the PlayerData arrays are indexed from 1,
	/// which is where the counting loops below start.
	/// </summary>
	public static int curLevel = 99;
    /// <summary>
    /// While true, Start does not call LevelLoader, so the scene is played as it is laid out.
    /// </summary>
    public static bool isTestMode = true;
  
    public GameObject helpButton;
    public static int countStars;
    public GameObject cargo;
    public GameObject winDialog;
    public Image helpDialog;
    public static bool haveRecordedVideo;

    /// <summary>
    /// Set by OnEndShowDigit; EndTheGame clears it before each digit and waits until it is set
    /// again.
    /// </summary>
    private bool isEndShowDigit;
    /// <summary>
    /// Set by OnDropTarget; polled every frame during the countdown to abort it.
    /// </summary>
    private bool isDropTarget;
    public bool isSettingsOpen;

    private string imageName = "Screenshot.png";
    private string path = string.Empty;

    /// <summary>
    /// Highest level number per world; GameUIHandle.OnButtonNext stops advancing curLevel at these,
    /// and GameSceneManager opens no quest level past lastLevelsQuest.
    /// </summary>
    public static int lastLevelGroundWorld = 96;
    public static int lastLevelUnderWater = 60;
    public static int lastLevelSpace = 50;
    public static int lastLevelsQuest = 6;

    /// <summary>
    /// Static, so Restart's scene reload keeps the count; EndTheGame and GameUIHandle.OnButtonHome
    /// reset it to 0.
    /// </summary>
    public static int countRestarts = 0;
    public static int countRestartsForAds = 5;
    /// <summary>
    /// Target number of levels in the open state that OpenLevels tops up to; played levels are
    /// done, not open, so they do not count.
    /// </summary>
    public int countOpenedLevels = 4;

    /// <summary>
    /// Set once the win sequence starts, so the help dialog can no longer be toggled.
    /// </summary>
    private bool lockHelpDialog = false;
    private bool inDraw = false;

    /// <summary>
    /// Stays true unless CheckRendererTextureCompatible finds ARGB32 render textures supported.
    /// </summary>
    public static bool lockMagnifier = true;

    public void Restart()
    {
        // The restart is counted and reported to analytics, then the active scene reloads, which
        // recreates this controller while the static fields keep their values.
        countRestarts++;
        GameAnalitics.EventRestart(curLevel);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void OnEndShowDigit(object arg)
    {
        isEndShowDigit = true;
    }

    /// <summary>
    /// Marks the current level done in the current world's array, keeps the higher of the saved and
    /// new star counts, then unlocks more levels. A world other than ground, underwater or space,
    /// such as sQuest, changes nothing here. Example: saved stars 4 and countStars 3 leave 4.
    /// </summary>
    private void UpdateLavelsData()
    {
        if (curWorld == LevelsWorlds.ground)
        {
            // Loads saved data if the array has not been loaded yet, so the index below has an
            // array to work on.
            if (PlayerData.levelsData == null)
            {
                PlayerData.LoadData();
            }
            PlayerData.levelsData[curLevel].access = LevelAccessType.done;

            if (countStars > PlayerData.levelsData[curLevel].stars)
            {
                PlayerData.levelsData[curLevel].stars = countStars;
            }

            OpenLevels();
        }

        if (curWorld == LevelsWorlds.underwater)
        {
            if (PlayerData.underwaterLevelsData == null)
            {
                PlayerData.LoadData();
            }
            PlayerData.underwaterLevelsData[curLevel].access = LevelAccessType.done;

            if (countStars > PlayerData.underwaterLevelsData[curLevel].stars)
            {
                PlayerData.underwaterLevelsData[curLevel].stars = countStars;
            }

            OpenLevels();
        }

        if (curWorld == LevelsWorlds.space)
        {
            if (PlayerData.spaceLevelsData == null)
            {
                PlayerData.LoadData();
            }
            PlayerData.spaceLevelsData[curLevel].access = LevelAccessType.done;

            if (countStars > PlayerData.spaceLevelsData[curLevel].stars)
            {
                PlayerData.spaceLevelsData[curLevel].stars = countStars;
            }

            OpenLevels();
        }
    }

    IEnumerator EndTheGame()
    {
        // Clears a drop left over from an earlier attempt; OnTarget also stops any running
        // countdown first, so re-entering the target restarts from digit 1.
        isDropTarget = false;
        countRestarts = 0;

        // Shows digits 1, 2 and 3 in turn; each waits for the eOnEndShow event through
        // isEndShowDigit and checks every frame for a drop, which ends the coroutine with no win.
        for (int i = 1; i < 4; i++)
        {
            isEndShowDigit = false;

            EndGameCounter.instance.ShowDigit(i);

            while (!isEndShowDigit)
            {
                if (isDropTarget)
                {
                    yield break;
                }

                yield return 0;
            }
        }

        // Requests a screenshot, records analytics and blocks drawing; the one-frame yield
        // separates the grab request from ShowScreenshoot below.
        Screenshoot.instance.grab = true;
        GameAnalitics.EventEndLevel(curLevel);
        DrawLineManager.instance.lockInput = true;
        yield return 0;
        // From here on, help can no longer open over the win screen.
        lockHelpDialog = true;
 
        EventManager.SetEvent(eEndTheGame, null);

        Screenshoot.instance.ShowScreenshoot();
        UpdateLavelsData();
        winDialog.SetActive(true);
        WinDialog.instance.ShowStars(countStars);
        // Progress is updated before the win dialog shows the stars; these two waits add up to 1.5
        // seconds before the ads manager is told the level is complete.
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(0.5f);

        AdsManager.OnCompletedLevel();
    }

    /// <summary>
    /// Counts levels from index 1 in the current world whose access is open; done and closed levels
    /// are not counted, and an unlisted world gives 0.
    /// </summary>
    private int GetCountOpenedLevels()
    {
        int count = 0;
        if (curWorld == LevelsWorlds.ground)
        {
            for (int i = 1; i < PlayerData.levelsData.Length; i++)
            {
                if (PlayerData.levelsData[i].access == LevelAccessType.open)
                {
                    count++;
                }
            }
        }

        if (curWorld == LevelsWorlds.underwater)
        {
            for (int i = 1; i < PlayerData.underwaterLevelsData.Length; i++)
            {
                if (PlayerData.underwaterLevelsData[i].access == LevelAccessType.open)
                {
                    count++;
                }
            }
        }

        if (curWorld == LevelsWorlds.space)
        {
            for (int i = 1; i < PlayerData.spaceLevelsData.Length; i++)
            {
                if (PlayerData.spaceLevelsData[i].access == LevelAccessType.open)
                {
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Returns the lowest index from 1 whose access is close; if none is closed the loop leaves i
    /// at the array length, and for an unlisted world it returns 1.
    /// </summary>
    private int GetFirstClosedLevel()
    {
        int i = 1;

        if (curWorld == LevelsWorlds.ground)
        {
            for (i = 1; i < PlayerData.levelsData.Length; i++)
            {
                if (PlayerData.levelsData[i].access == LevelAccessType.close)
                {
                    break;
                }
            }
        }

        if (curWorld == LevelsWorlds.underwater)
        {
            for (i = 1; i < PlayerData.underwaterLevelsData.Length; i++)
            {
                if (PlayerData.underwaterLevelsData[i].access == LevelAccessType.close)
                {
                    break;
                }
            }
        }

        if (curWorld == LevelsWorlds.space)
        {
            for (i = 1; i < PlayerData.spaceLevelsData.Length; i++)
            {
                if (PlayerData.spaceLevelsData[i].access == LevelAccessType.close)
                {
                    break;
                }
            }
        }

        return i;
    }


    /// <summary>
    /// Unlocks levels after a win. Past the early levels it opens as many levels as are needed to
    /// bring the open count up to countOpenedLevels, starting at the first closed index; in early
    /// levels it opens only the next one. Example: ground world, curLevel 10, 2 levels open, first
    /// closed at 14: count is 4 - 2 = 2, so 14 and 15 open.
    /// </summary>
    void OpenLevels()
    {

        if (curWorld == LevelsWorlds.ground)
        {

            // Ground levels 1 to 4 unlock strictly one at a time; underwater and space do so only
            // for level 1.
            if (curLevel > 4)
            {
                // UpdateLavelsData has already marked the current level done, so it no longer
                // counts as open here.
                int count = this.countOpenedLevels - this.GetCountOpenedLevels();
                int firstClosed = this.GetFirstClosedLevel();

                if (count > 0)
                {
                    for (int i = firstClosed; i < firstClosed + count; i++)
                    {
                        // Indices past the end are skipped, which also covers firstClosed equal to
                        // the array length when nothing is closed.
                        if (i < PlayerData.levelsData.Length)
                        {
                            PlayerData.levelsData[i].access = LevelAccessType.open;
                        }
                    }
                }
            }

            else if (PlayerData.levelsData[curLevel + 1].access == LevelAccessType.close)
            {
                PlayerData.levelsData[curLevel + 1].access = LevelAccessType.open;
            }
        }


        if (curWorld == LevelsWorlds.underwater)
        {

            if (curLevel > 1)
            {
                int count = this.countOpenedLevels - this.GetCountOpenedLevels();
                int firstClosed = this.GetFirstClosedLevel();

                if (count > 0)
                {
                    for (int i = firstClosed; i < firstClosed + count; i++)
                    {
                        if (i < PlayerData.underwaterLevelsData.Length)
                        {
                            PlayerData.underwaterLevelsData[i].access = LevelAccessType.open;
                        }
                    }
                }
            }

            else if (PlayerData.underwaterLevelsData[curLevel + 1].access == LevelAccessType.close)
            {
                PlayerData.underwaterLevelsData[curLevel + 1].access = LevelAccessType.open;
            }
        }

        if (curWorld == LevelsWorlds.space)
        {

            if (curLevel > 1)
            {
                int count = this.countOpenedLevels - this.GetCountOpenedLevels();
                int firstClosed = this.GetFirstClosedLevel();

                if (count > 0)
                {
                    for (int i = firstClosed; i < firstClosed + count; i++)
                    {
                        if (i < PlayerData.spaceLevelsData.Length)
                        {
                            PlayerData.spaceLevelsData[i].access = LevelAccessType.open;
                        }
                    }
                }
            }

            else if (PlayerData.spaceLevelsData[curLevel + 1].access == LevelAccessType.close)
            {
                PlayerData.spaceLevelsData[curLevel + 1].access = LevelAccessType.open;
            }
        }
    }

    /// <summary>
    /// Stopping every coroutine first makes a repeated target event restart the countdown instead
    /// of running two at once.
    /// </summary>
    private void OnTarget(object arg)
    {
        this.StopAllCoroutines();
        this.StartCoroutine(this.EndTheGame());
    }

    private void OnDropTarget(object arg)
    {
        isDropTarget = true;
    }

    private void Awake()
    {
        // EventManager is cleared in Awake, ahead of the subscriptions made in Start.
        EventManager.Clear();
 
    }

    /// <summary>
    /// Toggles the help dialog and ties drawing input to it: input is locked while help shows and
    /// released when it closes. Does nothing once the win sequence has begun or while a line is
    /// being drawn.
    /// </summary>
    public void ShowHelpDialod( bool show )
    {
        if ( !lockHelpDialog && !DrawLineManager.instance.inDraw )
        {
            helpDialog.gameObject.SetActive(show);
            DrawLineManager.instance.lockInput = show;
        }
    }

    private void OnStartDraw(object arg)
    {
        inDraw = true;
    }

    private void OnStopDraw(object arg)
    {
        inDraw = false;
    }

    /// <summary>
    /// lockMagnifier ends up false only when the device supports ARGB32 render textures.
    /// </summary>
    void CheckRendererTextureCompatible()
    {
        lockMagnifier = true;
        RenderTextureFormat renderTextureFormat = RenderTextureFormat.ARGB32;
        if (SystemInfo.SupportsRenderTextureFormat(renderTextureFormat))
        {
            Debug.Log("SupportsRenderTextureFormat - true");
            if (renderTextureFormat == RenderTextureFormat.ARGB32)
            {
                lockMagnifier = false;
            }
            Debug.Log(renderTextureFormat.ToString());
        }
        else
        {
            Debug.Log("SupportsRenderTextureFormat - false");
        }
    }

    void Start()
    {
        this.CheckRendererTextureCompatible();
        // These subscriptions pair one for one with the Unsubscribe calls in OnDestroy.
        EventManager.Subscribe(TargetPosition.eOnTarget, new EventManager.dfnObj(this.OnTarget));
        EventManager.Subscribe(TargetPosition.eOnDropTarget, new EventManager.dfnObj(this.OnDropTarget));
        EventManager.Subscribe(EndGameCounter.eOnEndShow, new EventManager.dfnObj(this.OnEndShowDigit));
        EventManager.Subscribe(DrawLineManager.eOnStartDraw, new EventManager.dfnObj(this.OnStartDraw));
        EventManager.Subscribe(DrawLineManager.eOnstopDraw, new EventManager.dfnObj(OnStopDraw));
        lockHelpDialog = false;

        if (!isTestMode)
        {
            // Outside test mode, LevelLoader builds the level for curLevel and curWorld.
            LevelLoader.LoadLevel(curLevel, curWorld);
        }

        AdsManager.SetDups();
    }

    void OnDestroy()
    {
        // Fresh delegates are passed here; C# delegate equality matches them to the subscribed
        // ones because the target and method are the same.
        EventManager.Unsubscribe(TargetPosition.eOnTarget, new EventManager.dfnObj(this.OnTarget));
        EventManager.Unsubscribe(TargetPosition.eOnDropTarget, new EventManager.dfnObj(this.OnDropTarget));
        EventManager.Unsubscribe(EndGameCounter.eOnEndShow, new EventManager.dfnObj(this.OnEndShowDigit));
        EventManager.Unsubscribe(DrawLineManager.eOnStartDraw, new EventManager.dfnObj(this.OnStartDraw));
        EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, new EventManager.dfnObj(OnStopDraw));
    }

    
}
