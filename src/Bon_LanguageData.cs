/*
 * Exposes the game language as an integer stored in the VirtualPurse currency entry keyed
 * "gameLanguage", and switches the string localizer when that value changes.
 */
using UnityEngine;

public class Bon_LanguageData : BonSinglatonTemplate<Bon_LanguageData>
{
    public static string virtualPurseLanguageKey = "gameLanguage";

    public Language currentLanguage
    {
        get{
            return (Language)BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[virtualPurseLanguageKey].cash;
        }
        set{
            // Setting the current value does nothing. Otherwise the value is stored first and the
            // switch reads it back to pick the localizer code, so NONE is stored without any
            // switch.
            if(value == currentLanguage) return;
            BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[virtualPurseLanguageKey].SetCashInitial((int)value, false);
            switch (currentLanguage)
            {
                case Language.ENG:
                    BonMonoSinglaton<Nut_StringLocalize>.instance.SwitchingLanguage(LanguageCode.EN);
                break;
                case Language.THAI:
                    BonMonoSinglaton<Nut_StringLocalize>.instance.SwitchingLanguage(LanguageCode.TH);
                break;
            }
            
        }
    }

    /// <summary>
    /// NONE is -1, so ENG and THAI are stored as 0 and 1.
    /// </summary>
    public enum Language
    {
        NONE=-1,
        ENG,
        THAI
    }
}
