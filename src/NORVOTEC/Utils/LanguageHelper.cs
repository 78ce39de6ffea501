/*
 * Maps Unity's Application.systemLanguage to an uppercase two-letter code through one switch,
 * returning EN for English, Unknown and any language without a case. The result is computed again
 * on every call.
 */
using UnityEngine;

namespace NORVOTEC.Utils
{
    public class LanguageHelper
    {
        public static string Get2LetterISOCodeFromSystemLanguage()
        {
            SystemLanguage lg = Application.systemLanguage;
            // EN is the fallback: SystemLanguage values with no case below, such as
            // ChineseSimplified and ChineseTraditional, return it unchanged; only the plain
            // Chinese value gives ZH.
            string result = "EN";

            // Example: on a device set to German, the German case sets DE and its break skips the
            // rest, so DE is returned.
            switch (lg)
            {
                case SystemLanguage.Afrikaans: result = "AF"; break;
                case SystemLanguage.Arabic: result = "AR"; break;
                case SystemLanguage.Basque: result = "EU"; break;
                case SystemLanguage.Belarusian: result = "BY"; break;
                case SystemLanguage.Bulgarian: result = "BG"; break;
                case SystemLanguage.Catalan: result = "CA"; break;
                case SystemLanguage.Chinese: result = "ZH"; break;
                case SystemLanguage.Czech: result = "CS"; break;
                case SystemLanguage.Danish: result = "DA"; break;
                case SystemLanguage.Dutch: result = "NL"; break;
                case SystemLanguage.English: result = "EN"; break;
                case SystemLanguage.Estonian: result = "ET"; break;
                case SystemLanguage.Faroese: result = "FO"; break;
                case SystemLanguage.Finnish: result = "FI"; break;
                case SystemLanguage.French: result = "FR"; break;
                case SystemLanguage.German: result = "DE"; break;
                case SystemLanguage.Greek: result = "EL"; break;
                // Hebrew and Indonesian give IW and IN, the older ISO 639 forms, so a table keyed
                // on HE or ID will not match them.
                case SystemLanguage.Hebrew: result = "IW"; break;
                case SystemLanguage.Hungarian: result = "HU"; break;
                case SystemLanguage.Icelandic: result = "IS"; break;
                case SystemLanguage.Indonesian: result = "IN"; break;
                case SystemLanguage.Italian: result = "IT"; break;
                case SystemLanguage.Japanese: result = "JA"; break;
                case SystemLanguage.Korean: result = "KO"; break;
                case SystemLanguage.Latvian: result = "LV"; break;
                case SystemLanguage.Lithuanian: result = "LT"; break;
                case SystemLanguage.Norwegian: result = "NO"; break;
                case SystemLanguage.Polish: result = "PL"; break;
                case SystemLanguage.Portuguese: result = "PT"; break;
                case SystemLanguage.Romanian: result = "RO"; break;
                case SystemLanguage.Russian: result = "RU"; break;
                case SystemLanguage.SerboCroatian: result = "SH"; break;
                case SystemLanguage.Slovak: result = "SK"; break;
                case SystemLanguage.Slovenian: result = "SL"; break;
                case SystemLanguage.Spanish: result = "ES"; break;
                case SystemLanguage.Swedish: result = "SV"; break;
                case SystemLanguage.Thai: result = "TH"; break;
                case SystemLanguage.Turkish: result = "TR"; break;
                case SystemLanguage.Ukrainian: result = "UK"; break;
                // Unknown is listed explicitly and yields the same EN as the fallback.
                case SystemLanguage.Unknown: result = "EN"; break;
                case SystemLanguage.Vietnamese: result = "VI"; break;
            };

            // Always two uppercase letters, whereas ISO 639-1 codes are usually written lowercase,
            // so compare in uppercase or case-insensitively.
            return result;
        }
    }
}
