/*
 * Replaces the text of an attached TextMesh or UI Text with its localized form, using the current
 * text as the key. A flag limits this to one run, and a delayed call from Start backs up OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour {
	TextMesh text;

	bool isUpdated;

	void UpdateText(){		
		text = GetComponent<TextMesh>();
		if(text != null){
			text.text = Localizator.instance.GetText(text.text);
		}
		Text t = GetComponent<Text>();
		if(t != null){
			t.text = Localizator.instance.GetText(t.text);
		}
		isUpdated = true;
	}
	void LateStart(){
		if(!isUpdated){
			UpdateText();
		}
	}

	void Start () {
		Invoke("LateStart",0.1f);
	}

	void OnEnable(){
		if(!isUpdated){
			UpdateText();
		}
	}
}
