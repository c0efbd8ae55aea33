// Stand-in for the ads service (not rebuilt): each call the scripts make only logs its name.
using UnityEngine;

public static class AdsManager
{
	public static void Login(string objectName) => Debug.Log("AdsManager.Login " + objectName);
	public static void OnStartButton() => Debug.Log("AdsManager.OnStartButton");
	public static void SetDups() => Debug.Log("AdsManager.SetDups");
	public static void OnCompletedLevel() => Debug.Log("AdsManager.OnCompletedLevel");
	public static void OnExitButton() => Debug.Log("AdsManager.OnExitButton");
	public static void OnReplayButton() => Debug.Log("AdsManager.OnReplayButton");
	public static void OnPlayToLevels() => Debug.Log("AdsManager.OnPlayToLevels");
}
