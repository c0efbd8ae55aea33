/*
 * Opens a help dialog one second after a level starts and locks line drawing until the dialog is
 * closed.
 */
using UnityEngine;

public class HelpShiftControl : MonoBehaviour {

	public GameObject HelpDialog;
	public static bool isShow;
	static BoolPrefs isNotShow = null;
	
	void OpenDialog()
	{
		DrawLineManager.instance.lockInput = true;
		HelpDialog.SetActive(true);
	}

	void Awake()
	{
		isNotShow = new BoolPrefs("HelpShiftControlNotShow");
	}
	
	// Use this for initialization
	void Start () {
		// Level 6 shows the dialog once per run, guarded by the static isShow. Later levels show
		// it only while isNotShow.val is true, and both paths set that value to false.
		if(GameController.curLevel == 6 && !isShow)
		{
			Invoke("OpenDialog",1f);
			isNotShow.val = false;
			isShow = true;
		}

		if(GameController.curLevel > 6 && isNotShow.val == true)
		{
			Invoke("OpenDialog",1f);
			isNotShow.val = false;
		}
	}

	public void OnClose()
	{
		HelpDialog.SetActive(false);
		DrawLineManager.instance.lockInput = false;
	}
}
