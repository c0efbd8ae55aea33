/*
 * Reports review-dialog, ad-lock-dialog, purchase and level events to Unity Analytics as named
 * custom events with small parameter dictionaries. The methods are static, so callers use them
 * without an instance. Level events first pass the level through World2Level, which reads the
 * shared GameController.curWorld so one "level" field can tell worlds apart. The billing event
 * adds star totals read from PlayerData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;


public class GameAnalitics : MonoBehaviour {

    /// <summary>
    /// Offsets the level by the current world so each world reports distinct numbers: underwater
    /// adds 1000, space 2000, sQuest 4000, and any other world leaves it unchanged; for example,
    /// level 5 in space reports 2005. The result depends on curWorld at the moment of the call.
    /// </summary>
    private static int World2Level(int level)
    {
        if (GameController.curWorld == LevelsWorlds.underwater)
        {
            return level + 1000;
        }
        if (GameController.curWorld == LevelsWorlds.space)
        {
            return level + 2000;
        }
        if (GameController.curWorld == LevelsWorlds.sQuest)
        {
            return level + 4000;
        }
  
        return level;
    }

    public static void RevewDialogShow()
    {

        // Only the event name is sent; the dictionary carries no parameters.
        Analytics.CustomEvent("RevewDialogShow", new Dictionary<string, object>
        {

        });
    }

    public static void RevewDialogCancel()
    {

        Analytics.CustomEvent("RevewDialogCancel", new Dictionary<string, object>
        {

        });
    }

    public static void RevewDialogSuccsess()
    {

        Analytics.CustomEvent("RevewDialogSuccsess", new Dictionary<string, object>
        {

        });
    }

    public static void AdsLockDialogShow()
    {

        Analytics.CustomEvent("AdsLockDialogShow", new Dictionary<string, object>
        {

        });
    }

    public static void AdsLockDialogCancel()
    {

        Analytics.CustomEvent("AdsLockDialogCancel", new Dictionary<string, object>
        {

        });
    }

    public static void AdsLockDialogSuccsess()
    {

        Analytics.CustomEvent("AdsLockDialogSuccsess", new Dictionary<string, object>
        {

        });
    }

    public static void OnClickBuy(int id)
    {

        Analytics.CustomEvent("OnClickBuy", new Dictionary<string, object>
        {
            { "id", id }
        });
    }

    public static void OnBillingError(string id, int errorCode)
    {

        Analytics.CustomEvent("OnBillingError", new Dictionary<string, object>
        {
            { "id", id },
            { "errorCode", errorCode }
        });
    }

    public static void EventEndLevel(int level )
    {
        // The level is remapped before it goes into the dictionary, so the logged "level" includes
        // the world offset.
        level = World2Level(level);
        Analytics.CustomEvent("EndLevel", new Dictionary<string, object>
        {
            { "level", level }
        });
    }

    public static void EventRestart(int level)
    {
        level = World2Level(level);
        Analytics.CustomEvent("RestartLevel", new Dictionary<string, object>
        {
            { "level", level }
        });
    }

    public static void EventTouchHelp(int level, bool isConnected)
    {
        level = World2Level(level);
        Analytics.CustomEvent("EventTouchHelp", new Dictionary<string, object>
        {
            { "level", level },
            { "isConnected", isConnected }
        });
    }

    public static void EventDiscardHelp(int level)
    {
        level = World2Level(level);
        Analytics.CustomEvent("EventDiscardHelp", new Dictionary<string, object>
        {
            { "level", level }
        });
    }

    public static void OnRestore()
    {
 
    }

    public static void EventBilling( string product )
    {
        // Star totals come only from the main and underwater level data, and both are sent
        // alongside the product name.
        int countStars = PlayerData.StarsCount(PlayerData.levelsData);
        int underwaterStars = PlayerData.StarsCount(PlayerData.underwaterLevelsData);
  

        Analytics.CustomEvent("EventBilling", new Dictionary<string, object>
        {
            { "product",  product },
            { "ground_stars", countStars },
            { "water_stars", underwaterStars }
        });

    }
}
