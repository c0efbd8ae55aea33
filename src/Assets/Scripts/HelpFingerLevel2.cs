/*
 * Removes this hint object the first time a line starts being drawn, unsubscribing before it
 * destroys itself.
 */
using UnityEngine;


public class HelpFingerLevel2 : MonoBehaviour
{
    void OnStartDraw(object arg)
    {
        EventManager.Unsubscribe(DrawLineManager.eOnStartDraw, new EventManager.dfnObj(OnStartDraw));
        Destroy(gameObject);
    }


    void Start()
    {
        EventManager.Subscribe(DrawLineManager.eOnStartDraw, new EventManager.dfnObj(OnStartDraw));
    }
}
