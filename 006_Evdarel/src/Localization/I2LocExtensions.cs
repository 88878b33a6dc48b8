using I2.Loc;

namespace Evdarel.Utilities
{
    public static class I2LocExtensions
    {
        public static bool HasLanguageCode(string languageCode) =>
            LocalizationManager.GetAllLanguagesCode()?.Contains(languageCode) == true;

        /// <summary>
        /// The part before any region, e.g. "pt" for "pt-BR"; empty when no language is set.
        /// </summary>
        public static string GetCurrentLanguageTwoLetterISOLanguageCode()
        {
            var code = LocalizationManager.CurrentLanguageCode ?? string.Empty;
            int regionStart = code.IndexOf('-');
            return (regionStart < 0 ? code : code.Substring(0, regionStart)).ToLowerInvariant();
        }
    }
}
