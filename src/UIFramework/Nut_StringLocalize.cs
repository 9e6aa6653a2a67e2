using System.Text;
using UnityEngine;

/// <summary>
/// The game's text lookup over the localization plug-in (Language), plus the per-language label
/// font: Thai text needs its own font. Texts may hold the marker "#!##!#" where a value goes.
/// </summary>
public class Nut_StringLocalize : BonMonoSinglaton<Nut_StringLocalize>
{
	public const string VALUE_MARKER = "#!##!#";

	/// <summary>
	/// Label font per language, indexed by LanguageCode; an empty entry leaves the font alone.
	/// </summary>
	public UIFont[] languageFonts = new UIFont[0];

	/// <summary>The kept language (the purse's gameLanguage) is the one the texts start in.</summary>
	void Awake()
	{
		SwitchingLanguage(BonSinglatonTemplate<Bon_LanguageData>.instance.currentLanguage == Bon_LanguageData.Language.THAI ? LanguageCode.TH : LanguageCode.EN);
	}

	/// <summary>
	/// The text of key with value put in place of the marker. An empty value leaves the marker in
	/// the text. isConvertNewLine turns written "\n" sequences into line breaks. A label, when
	/// given, gets the current language's font.
	/// </summary>
	public string GetString(string key, string value = "", bool isConvertNewLine = false, UILabel label = null)
	{
		string text = Language.Get(key);
		if (!string.IsNullOrEmpty(value))
		{
			text = text.Replace(VALUE_MARKER, value);
		}
		if (isConvertNewLine)
		{
			text = text.Replace("\\n", "\n");
		}
		if (label != null)
		{
			SetFontOnLabel(label);
		}
		return text;
	}

	public void LocalizingText(UILabel label, string key, string value = "", bool isConvertNewLine = false)
	{
		label.text = GetString(key, value, isConvertNewLine, label);
	}

	public void SetFontOnLabel(UILabel label)
	{
		int index = (int)Language.CurrentLanguage();
		if (label != null && index < languageFonts.Length && languageFonts[index] != null)
		{
			label.bitmapFont = languageFonts[index];
		}
	}

	/// <summary>
	/// Puts thousands separators into a string of digits: "1234567" gives "1,234,567".
	/// </summary>
	public string AddMarkerToValue(string digits)
	{
		if (string.IsNullOrEmpty(digits)) return digits;
		int start = (digits[0] == '-' || digits[0] == '+') ? 1 : 0;
		StringBuilder result = new StringBuilder(digits.Substring(0, start));
		for (int i = start; i < digits.Length; i++)
		{
			if (i > start && (digits.Length - i) % 3 == 0)
			{
				result.Append(',');
			}
			result.Append(digits[i]);
		}
		return result.ToString();
	}

	public void SwitchingLanguage(LanguageCode languageCode)
	{
		Language.SwitchLanguage(languageCode);
	}
}
