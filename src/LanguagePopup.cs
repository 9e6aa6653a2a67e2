/*
 * Shows a language-choice popup and keeps its highlight under the button of the active language.
 * Clicking English or Thai logs an event and assigns currentLanguage. That setter writes the
 * choice into the shared Bon_LanguageData singleton, moves the highlight, and shows the highlight
 * only when a language is chosen. Awake wires the button delegates, then fetches the singleton,
 * then sets the starting language. That order matters because the setter writes through
 * languageData.
 */
using UnityEngine;

public class LanguagePopup : BonUI_PopupContent 
{
	private const int PARAM_DEPTH = 100;

	public NGUI_Button closeButton;
	public NGUI_Button engButton;
	public NGUI_Button thaiButton;

	public Transform languageHighLight;

	public UIFont defaultfont;

	private Bon_LanguageData languageData;

	public static void Show()
	{
		// The highlight is placed again here from Language.CurrentLanguage, the same EN-or-other
		// test that Awake uses.
		LanguagePopup popupContent = (LanguagePopup)BonUI_PopupContent.Show(PARAM_DEPTH, 9, "Language Popup", true);

		if (Language.CurrentLanguage() == LanguageCode.EN) 
		{
			popupContent.languageHighLight.SetLocalPositionX(popupContent.engButton.transform.localPosition.x);
		}
		else
		{
			popupContent.languageHighLight.SetLocalPositionX(popupContent.thaiButton.transform.localPosition.x);
		}
	}

	public static void Hide()
	{
		BonUI_PopupContent.Hide(PARAM_DEPTH);
	}

	void Awake()
	{
		closeButton.buttonClickedDelegate = delegate 
		{
			Flurry.FlurryController.instance.LogEvent("LANGUAGE_CLICK_CLOSE");
			Hide();
		};

		engButton.buttonClickedDelegate = delegate 
		{
			Flurry.FlurryController.instance.LogEvent("LANGUAGE_CLICK_ENGLISH");
			currentLanguage = (Bon_LanguageData.Language.ENG);
		};

		thaiButton.buttonClickedDelegate = delegate 
		{
			Flurry.FlurryController.instance.LogEvent("LANGUAGE_CLICK_THAI");
			currentLanguage = (Bon_LanguageData.Language.THAI);
		};

		// This must come before the initial assignment below, because the currentLanguage setter
		// dereferences languageData.
		languageData = BonSinglatonTemplate<Bon_LanguageData>.instance;

		// Every language code other than EN falls to THAI.
		if (Language.CurrentLanguage() == LanguageCode.EN) {
			currentLanguage = (Bon_LanguageData.Language.ENG);
		} else {
			currentLanguage = (Bon_LanguageData.Language.THAI);
		}
	}

	public Bon_LanguageData.Language currentLanguage
	{
		get 
		{
			return languageData.currentLanguage;
		}
		set
		{
			languageData.currentLanguage = value;

			switch(languageData.currentLanguage)
			{
			case Bon_LanguageData.Language.ENG:
				// Only the English branch swaps the settings popup title font to defaultfont; the
				// Thai branch leaves that font as it is.
				SettingPopup.GetInstance().GetComponent<SettingPopupLabel>().title.bitmapFont = defaultfont;

				languageHighLight.SetLocalPositionX(engButton.transform.localPosition.x);
				break;

			case Bon_LanguageData.Language.THAI:
				languageHighLight.SetLocalPositionX(thaiButton.transform.localPosition.x);
				break;
			}

			// The highlight stays hidden when the stored language is NONE.
			languageHighLight.gameObject.SetActive(languageData.currentLanguage != Bon_LanguageData.Language.NONE);
		}
	}

	public override void Reset()
	{
		base.Reset();
	}
}
