/*
 * Announces the panel's visibility by raising eOnHelpEnabled when it is enabled and
 * eOnHelpDisabled when it is disabled, both with a null argument.
 */
using UnityEngine;


public class HelpPanel : MonoBehaviour
{
    public static string eOnHelpEnabled = "OnHelpEnabled";
    public static string eOnHelpDisabled = "OnHelpDisabled";

    void OnEnable()
    {
        EventManager.SetEvent(eOnHelpEnabled, null);

    }

    void OnDisable()
    {
        EventManager.SetEvent(eOnHelpDisabled, null);
    }
}
