/*
 * Fills a dialog's message and its gray and blue button labels from three strings; it does not
 * show or hide the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogMessageUI : MonoBehaviour {
	public Text dialogText;
	public Text buttonGrayText;
	public Text buttonBlueText;

	public void ShowMessage (string msg , string buttonGrayMsg,string buttonBlueMsg ) {
		buttonGrayText.text = buttonGrayMsg;
		buttonBlueText.text = buttonBlueMsg;
		dialogText.text = msg;
	} 
}
