/*
 * Runs a quest-world level: reaching the target starts a three-second countdown that a drop
 * cancels, and completing it records the quest level's result and shows the end dialog. isGameEnd
 * makes the win happen at most once per scene. Separately, it saves and restores drawn shapes
 * through a SaveGameManager serialized to a string stored per level, and raises eOnGameSave or
 * eOnGameRestore so that other components can react.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class GameSceneManager : Singleton<GameSceneManager> {

    public static string eOnGameRestore = "eOnGameRestore";
    public static string eOnGameSave = "eOnGameSave";
    public SaveGameManager sgm;
    public GameObject startMessage;
    public FlashMessage flashMessage;
    public GameObject endGameDialog;
    

    string sData;
    bool isDropTarget;
    /// <summary>
    /// Set once the countdown completes; OnTarget ignores the target after that.
    /// </summary>
    bool isGameEnd;

    void Awake() {
        sgm = new SaveGameManager();
        isGameEnd = false;
    }

    public void OnDiskButton() {
    }

    IEnumerator coOnGameEnd()
    {
        Screenshoot.instance.grab = true;
        yield return 0;

        // Marks the quest level done and keeps the higher of the saved and new star counts.
        PlayerData.sQuestLevelsData[GameController.curLevel].access = LevelAccessType.done;

        if (PlayerData.sQuestLevelsData[GameController.curLevel].stars < GameController.countStars)
        {
            PlayerData.sQuestLevelsData[GameController.curLevel].stars = GameController.countStars;
        }

        // The upper bound stops the last quest level (lastLevelsQuest, 6) from reaching index 7;
        // otherwise the next level opens only if it is still closed.
        if (GameController.curLevel < GameController.lastLevelsQuest && PlayerData.sQuestLevelsData[GameController.curLevel + 1].access == LevelAccessType.close)
        {
            PlayerData.sQuestLevelsData[GameController.curLevel + 1].access = LevelAccessType.open;
        }

        endGameDialog.SetActive(true);
        Screenshoot.instance.ShowScreenshoot();
        WinDialog.instance.ShowStars(GameController.countStars);

        yield return new WaitForSeconds(1f);

    }

    IEnumerator coEndGameCounter() {

        // Stops the truck and blocks drawing for the duration of the countdown.
        Truck.instance.TruckMove(false, DurectionTruck.down);
        DrawLineManager.instance.lockInput = true;

        // The drop flag is checked before each digit, so a drop during a one-second wait stops the
        // loop before the next digit; a drop after the third wait is caught by the check below.
        for (int i = 1; i <= 3; i++)
        {
            
            if (isDropTarget)
            {
                break;
            }
            EndGameCounter.instance.ShowDigit(i);

            yield return new WaitForSeconds(1f);
        }

        if (!isDropTarget)
        {
            isGameEnd = true;
            StartCoroutine(coOnGameEnd());
        }
        else
        {
            // A cancelled countdown gives drawing input back.
            DrawLineManager.instance.lockInput = false;
        }
    }

    void OnTarget(object arg) {
        if (!isGameEnd) {
            StopAllCoroutines();
 
            // The drop flag is cleared after any running countdown is stopped, so a new arrival
            // starts fresh from digit 1.
            isDropTarget = false;
            StartCoroutine(coEndGameCounter());
        }
    }

    void OnDropTarget(object arg)
    {
        isDropTarget = true;
    }

    // Use this for initialization
    void Start() {
        EventManager.Subscribe( DrawLineManager.eOnstopDraw, OnNewLineObject );
        EventManager.Subscribe( TargetPosition.eOnTarget, new EventManager.dfnObj(OnTarget) );
        EventManager.Subscribe(TargetPosition.eOnDropTarget, new EventManager.dfnObj(OnDropTarget));

        if (!GameController.isTestMode)
        {
            // Outside test mode, LevelLoader loads the quest level.
            LevelLoader.LoadLevel(GameController.curLevel, GameController.curWorld);
        }
    }

    public void OnSaveGame() {
        // Captures the current shapes, serializes them, stores the string under curLevel,
        // announces the save and closes the disk dialog.
        sgm.UpdateShapesData();
 
        sData = sgm.ToString();

        PlayerData.SaveLongLevel(sData, GameController.curLevel);

        EventManager.SetEvent(eOnGameSave, sgm);

        DiskDialog.instance.Show(false);
    }

    // прорисовка готового объекта на сцене
    void OnNewLineObject( object arg ) {
 
        // The stop-draw event's argument must be the line's point list; it is paired with
        // DrawLineManager's goLine.
        sgm.NewLineObject( (List<Vector3>)arg, DrawLineManager.instance.goLine );
     }

    public void OnRestoreGame() {

        // Rebuilt objects are destroyed before the load, so this happens even when no save exists;
        // with an empty string nothing is restored and the disk dialog stays open.
        sgm.DestroyRebuildObjects();

        sData = PlayerData.LoadLongLevel(GameController.curLevel);
        Debug.Log(sData);

        if (sData != string.Empty)
        {
            sgm.FromString(sData);
            sgm.RestoreObjects();

            EventManager.SetEvent(eOnGameRestore, sgm);

            DiskDialog.instance.Show(false);
        }
    }


}
