/*
 * Routes the game scene's buttons and Escape key. Truck movement buttons are ignored while
 * DrawLineManager locks input, and restart, home and next load scenes chosen by the current world.
 * The help, ask and error dialogs lock and release drawing input in pairs. Escape closes an open
 * help dialog and otherwise goes home.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUIHandle : Singleton<GameUIHandle>
{

    public static string eOnStartMoveButton = "OnStartMoveButton";

    public GameObject askDialog;
    public GameObject errorDialog;
    public Toggle recButtonState;

    /// <summary>
    /// Compared with curLevel by ShowHelp.
    /// </summary>
    private int lastHelpLevel;

    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Sound calls are guarded so buttons still work when no SoundManager exists in the scene.
    /// </summary>
    void PlaySoundButtonClick()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.PlaySound(SoundManager.buttonClick);
        }
    }

    void PlayTruckMove(bool isMove)
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlayTruckMove(isMove);
        }
    }

    /// <summary>
    /// The int from the button is cast straight to DurectionTruck, so button values must match that
    /// enum.
    /// </summary>
    public void OnSpaceMoveButton(int dir)
    {
        if (DrawLineManager.instance.lockInput)
        {
            return;
        }
        SpaceTruck.instance.TruckMove((DurectionTruck)dir);
    }

    public void OnStartMoveButton(int dir)
    {
        if (DrawLineManager.instance.lockInput)
        {
            return;
        }
        // Starts the truck in the given direction, starts its sound and raises eOnStartMoveButton
        // with the direction.
        Truck.instance.TruckMove(true, (DurectionTruck)dir);
        PlayTruckMove(true);
        EventManager.SetEvent(eOnStartMoveButton, dir);
    }

    public void OnStopMoveButton(int dir)
    {
        if (DrawLineManager.instance.lockInput)
        {
            return;
        }
        Truck.instance.TruckMove(false, (DurectionTruck)dir);
        PlayTruckMove(false);
    }

    public void OnButtonRestart()
    {
        PlaySoundButtonClick();
        GameController.instance.Restart();
    }

    public void OnButtonRestartInWin()
    {
        PlaySoundButtonClick();
        GameController.instance.Restart();
        // SceneManager.LoadScene completes on the next frame, so this ads call after Restart still
        // runs.
        AdsManager.OnReplayButton();
    }

    /// <summary>
    /// Resets the restart count and returns to the world's level select; the ground and quest
    /// worlds share LevelsScene.
    /// </summary>
    public void OnButtonHome()
    {
        PlaySoundButtonClick();
        AdsManager.OnPlayToLevels();
        GameController.countRestarts = 0;

        if (GameController.curWorld == LevelsWorlds.ground)
        {
            SceneManager.LoadScene("LevelsScene");
        }

        if (GameController.curWorld == LevelsWorlds.sQuest)
        {
            SceneManager.LoadScene("LevelsScene");
        }
        if (GameController.curWorld == LevelsWorlds.underwater)
        {
            SceneManager.LoadScene("UnderwaterLevelsScene");
        }

        if (GameController.curWorld == LevelsWorlds.space)
        {
            SceneManager.LoadScene("SpaceLevelsScene");
        }
    }

    public void OnButtonNext()
    {
        // Advances curLevel unless it already equals the world's last level, then reloads the
        // world's game scene. Example: underwater at level 60 stays at 60, so the same level
        // reloads.
        int lastLevel = GameController.lastLevelGroundWorld;

        if (GameController.curWorld == LevelsWorlds.underwater)
        {
            lastLevel = GameController.lastLevelUnderWater;
        }

        if (GameController.curWorld == LevelsWorlds.space)
        {
            lastLevel = GameController.lastLevelSpace;
        }

        if (GameController.curWorld == LevelsWorlds.sQuest)
        {
            lastLevel = GameController.lastLevelsQuest;
        }

        if (GameController.curLevel < lastLevel)
        {
            GameController.curLevel++;
        }

        // Clearing test mode makes the new scene's Start load curLevel through LevelLoader.
        GameController.isTestMode = false;
        PlaySoundButtonClick();

        if (GameController.curWorld == LevelsWorlds.ground)
        {
            SceneManager.LoadScene("GameLevelScene");
        }

        if (GameController.curWorld == LevelsWorlds.underwater)
        {
            SceneManager.LoadScene("UnderwaterScene");
        }

        if (GameController.curWorld == LevelsWorlds.space)
        {
            SceneManager.LoadScene("SpaceScene");
        }

        if (GameController.curWorld == LevelsWorlds.sQuest)
        {
            SceneManager.LoadScene("QuestOnTheGround");
        }

    }

    private void HelpAfterRewarded(bool success)
    {
        if (success)
        {
            GameController.instance.ShowHelpDialod(true);
        }
        else
        {
            // A failed reward leaves no help open, so drawing input is released here.
            DrawLineManager.instance.lockInput = false;
        }
        Debug.Log("HelpAfterRewarded - " + success);
    }

    public void OnButtonHelp()
    {
        // Opens help directly; ShowHelpDialod ignores this after a win or in the middle of a draw.
        GameController.instance.ShowHelpDialod(true);

    }

    void GarbeNixADPayResult(string json)
    {
        bool success = true;
        if (success)
        {
            GameController.instance.ShowHelpDialod(true);
        }
        else
        {
            DrawLineManager.instance.lockInput = false;
        }
        Debug.Log("HelpAfterRewarded - " + success);
    }

    public void OnButtonShare()
    {
        ShareImage.Share();
    }

    void ShowHelp(object arg)
    {
        // Reopens help only when lastHelpLevel equals the current level.
        if (lastHelpLevel == GameController.curLevel)
        {
            GameController.instance.ShowHelpDialod(true);
            return;
        }
    }

    public void OnAskDlg(bool isok)
    {
        PlaySoundButtonClick();
        askDialog.SetActive(false);
        // Yes logs a help request, keeps input locked and shows the error dialog, which
        // OnErrorDlgClose later dismisses and unlocks; No unlocks input and logs the refusal.
        if (isok)
        {
            GameAnalitics.EventTouchHelp(GameController.curLevel, false);
            DrawLineManager.instance.lockInput = true;
            errorDialog.SetActive(true);
        }
        else
        {
            DrawLineManager.instance.lockInput = false;
            GameAnalitics.EventDiscardHelp(GameController.curLevel);
        }
    }

    public void OnErrorDlgClose()
    {
        errorDialog.SetActive(false);
        DrawLineManager.instance.lockInput = false;
    }

    public void OnCloseHelp()
    {
        PlaySoundButtonClick();
        GameController.instance.ShowHelpDialod(false);
    }

    void OnDisable()
    {
        // Stops the truck sound when this handler is disabled, such as when the scene is left.
        PlayTruckMove(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape first closes help, which releases the input lock; only when help is hidden
            // does it leave for the level select.
            if (GameController.instance.helpDialog.gameObject.activeInHierarchy)
            {
                OnCloseHelp();
            }
            else
            {
                OnButtonHome();
            }
        }
    }


}
