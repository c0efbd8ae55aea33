/*
 * Shows and spends the level's star budget: Start resets countStars to 5, each finished line costs
 * one star down to a floor of 0, and star-added or game-restored events only redraw the count.
 * Outside the quest world the first line is free, so three lines leave 5, then 4, then 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSceneStars : MonoBehaviour
{
    Text text;

    private bool isFirstFigure;

    void OnNewLine(object arg)
    {
        // Quest levels charge every line, the first one included.
        if (GameController.curWorld == LevelsWorlds.sQuest)
        {
            if (GameController.countStars > 0)
            {
                GameController.countStars--;
            }
        } else
        {
            if (isFirstFigure)
            {
                isFirstFigure = false;
            }
            else if (GameController.countStars > 0)
            {
                GameController.countStars--;
            }
        }
        ShowStars();
    }

    void ShowStars()
    {
        text.text = GameController.countStars.ToString();
    }

    void OnAddStar(object arg)
    {
        text.text = GameController.countStars.ToString();
    }

    void Start()
    {
        text = GetComponentInChildren<Text>();
        EventManager.Subscribe(DrawLineManager.eOnstopDraw, new EventManager.dfnObj(OnNewLine));
        EventManager.Subscribe(Star.eAddStar, new EventManager.dfnObj(OnAddStar));
        EventManager.Subscribe(GameSceneManager.eOnGameRestore, new EventManager.dfnObj(OnAddStar));

        GameController.countStars = 5;
        // isFirstFigure is re-armed each time the scene starts.
        isFirstFigure = true;
        ShowStars();
    }

    void OnDestroy()
    {
        EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, new EventManager.dfnObj(OnNewLine));
        EventManager.Unsubscribe(Star.eAddStar, new EventManager.dfnObj(OnAddStar));
        EventManager.Unsubscribe(GameSceneManager.eOnGameRestore, new EventManager.dfnObj(OnAddStar));
    }
}
