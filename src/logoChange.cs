/*
 * Chooses the title sprite from appSettings' language code: a listed code selects title_ plus that
 * code, and any other code falls back to title_en.
 */
using UnityEngine;

public class logoChange : MonoBehaviour
{
	private tk2dSprite mySprite;
	
	// Use this for initialization
	void Start ()
	{
		mySprite = GetComponent<tk2dSprite>();
		
		string tLang = appSettings.Instance.getLanguageText();
		string tSpriteName = "title_en";
		
		// Codes must match exactly; for example, zh-hans gives title_zh-hans.
		if (tLang == "en" || tLang == "fr" || tLang == "de" ||
		    tLang == "es" || tLang == "it" ||
			tLang == "ja" || tLang == "ru" || tLang == "zh-hans" ||
			tLang == "zh-hant" || tLang == "pt" || tLang == "ko")
		{
			tSpriteName = "title_" + tLang;
			
			Debug.Log (tSpriteName);
		}
		
		mySprite.SetSprite (tSpriteName);
	}
}
