/*
 * Holds the nine two-letter language codes the program accepts, and checks a string against them
 * without regard to case.
 */
namespace AssetLoading
{
    internal class LanguageSettings
    {
        public const string EN = "en";
        public const string FR = "fr";
        public const string DE = "de";
        public const string ES = "es";
        public const string IT = "it";
        public const string PL = "pl";
        public const string PT = "pt";
        public const string TR = "tr";
        public const string RU = "ru";

        public static bool validate(string lang)
        {
            if (lang == null)
                return false;

            // Lowercasing first lets "EN" or "De" pass. Any string outside the nine codes, such as
            // "en-us", returns false.
            lang = lang.ToLower();
            if (lang == LanguageSettings.EN || lang == LanguageSettings.FR || lang == LanguageSettings.DE ||
                lang == LanguageSettings.ES || lang == LanguageSettings.IT || lang == LanguageSettings.PL ||
                lang == LanguageSettings.PT || lang == LanguageSettings.TR || lang == LanguageSettings.RU)
                return true;

            return false;
        }
    }
}
