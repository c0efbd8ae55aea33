/*
 * Turns interactivity on or off, with one flag, for the buttons, toggles and other selectable
 * controls under this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorButtons : Singleton<EditorButtons> {
	public void EnableButtons(bool isEnable){
		Button[] btns = GetComponentsInChildren<Button>();
		foreach(Button b in btns){
			b.interactable = isEnable;
		}
		// Selectable is the base class of Button and Toggle, so this pass also reaches sliders,
		// dropdowns and input fields.
		Selectable[] selectables = GetComponentsInChildren<Selectable>();
		foreach(Selectable b in selectables){
			b.interactable = isEnable;
		}
		Toggle[] tgs = GetComponentsInChildren<Toggle>();
		foreach(Toggle tg in tgs){
			tg.interactable = isEnable;
		}
	}
}
