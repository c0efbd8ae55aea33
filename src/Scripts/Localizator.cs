/*
 * Keeps one persistent instance that picks a language code: the inspector override first,
 * otherwise one of five mapped system languages, otherwise "en". It passes that code to
 * SmartLocalization's LanguageManager and returns localized text by key.
 */
using UnityEngine;
using SmartLocalization;

public class Localizator : MonoBehaviour {
	public static Localizator instance;

	LanguageManager languageManager;

	public string language = string.Empty;
	void Awake() {
		// Later copies destroy their own GameObject, so the first instance survives scene loads.
		if(instance != null){
			GameObject.Destroy(gameObject);
		}else{
			instance = this;
			DontDestroyOnLoad(this);
		
		}
	}
	string GetCurrentLanguage(){
		// A non-empty override wins; set to "de", it is used even on a Russian system.
		if(language != string.Empty)return language;
		if(Application.systemLanguage == SystemLanguage.Russian) return "ru";
		if(Application.systemLanguage == SystemLanguage.German) return "de";
		if(Application.systemLanguage == SystemLanguage.French) return "fr";
		if(Application.systemLanguage == SystemLanguage.Polish) return "pl";
		if(Application.systemLanguage == SystemLanguage.Spanish) return "es";
		return "en";
	}

	// Use this for initialization
	void Start () {
		languageManager = LanguageManager.Instance;
		languageManager.ChangeLanguage(GetCurrentLanguage());
	}

	public string GetText(string key){
		// GetText can be called before Start runs, so Start is called here to set up the manager
		// on demand.
		if(languageManager == null) Start();
		return languageManager.GetTextValue(key);
	}
}
