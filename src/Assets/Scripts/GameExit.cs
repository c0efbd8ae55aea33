/*
 * On Escape, notifies the ads manager and calls the external SDK's exit with this object's name;
 * onGarbeNixExitComplete quits the app and the cancel callback does nothing.
 */
using UnityEngine;


public class GameExit : MonoBehaviour
{
    public GameObject exitDialog;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            AdsManager.OnExitButton();
            Debug.Log("SuperSDK.getInstance().exit(transform.name)");
            com.apptutti.ad.SuperSDK.getInstance().exit(transform.name);
        }
    }

    void onGarbeNixExitComplete()
    {
        Application.Quit();
    }

    void onGarbeNixExitCancel()
    {
    }

}
