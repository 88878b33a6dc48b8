// Stand-in for I2 Localization's LocalizationManager: terms read from <GAME_CONTENT_PATH or 006_Evdarel/data>/Localization.csv.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Csv;

namespace I2.Loc
{
    /// <summary>
    /// I2 reads its terms from LanguageSource assets; this stub reads one CSV instead, taking the
    /// language names from the header after the first column and each row's first cell as the term.
    /// </summary>
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        private const string FileName = "Localization.csv";
        private const string LanguagePrefsKey = "I2 Language";
        private static readonly Lazy<Table> Terms = new Lazy<Table>(Load);
        private static int _current;

        public static event OnLocalizeCallback OnLocalizeEvent;

        public static string CurrentLanguage
        {
            get => Terms.Value.Languages.Count > 0 ? Terms.Value.Languages[_current] : string.Empty;
            set => Select(Terms.Value.Languages.IndexOf(value));
        }

        public static string CurrentLanguageCode
        {
            get => Terms.Value.Codes.Count > 0 ? Terms.Value.Codes[_current] : string.Empty;
            set => Select(Terms.Value.Codes.IndexOf(value));
        }

        public static List<string> GetAllLanguages() => new List<string>(Terms.Value.Languages);

        public static List<string> GetAllLanguagesCode() => new List<string>(Terms.Value.Codes);

        public static string GetLanguageFromCode(string code)
        {
            var index = Terms.Value.Codes.IndexOf(code);
            return index >= 0 ? Terms.Value.Languages[index] : null;
        }

        public static string GetLanguageCode(string language)
        {
            var index = Terms.Value.Languages.IndexOf(language);
            return index >= 0 ? Terms.Value.Codes[index] : null;
        }

        /// <summary>The term's text in the current language; the term itself when it has none.</summary>
        public static string GetTranslation(string term)
        {
            if (term != null && Terms.Value.Texts.TryGetValue(term, out var texts) && _current < texts.Length &&
                !string.IsNullOrEmpty(texts[_current]))
                return texts[_current];
            return term;
        }

        private static void Select(int index)
        {
            if (index < 0 || index == _current)
                return;
            _current = index;
            UnityEngine.PlayerPrefs.SetString(LanguagePrefsKey, Terms.Value.Languages[index]);
            OnLocalizeEvent?.Invoke();
        }

        private static Table Load()
        {
            var table = new Table();
            var path = FindFile();
            if (path == null)
                UnityEngine.Debug.LogWarning($"I2 Localization: {FileName} not found; terms show as their keys.");
            else
            {
                var options = new CsvOptions { SkipRow = (line, _) => string.IsNullOrWhiteSpace(line) };
                foreach (var line in CsvReader.ReadFromText(File.ReadAllText(path), options))
                {
                    if (table.Languages.Count == 0)
                        table.Languages.AddRange(line.Headers.Skip(1));
                    table.Texts[line.Values[0]] = line.Values.Skip(1).ToArray();
                }
            }

            table.Codes.AddRange(table.Languages.Select(CodeOf));
            var saved = UnityEngine.PlayerPrefs.GetString(LanguagePrefsKey, string.Empty);
            var system = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            _current = Math.Max(0, table.Languages.Contains(saved) ? table.Languages.IndexOf(saved) : table.Codes.IndexOf(system));
            return table;
        }

        /// <summary>
        /// I2 keeps a code with each language in its source; here the code is worked out from the
        /// name, e.g. "French" gives "fr" through the .NET neutral cultures, and an unknown name
        /// gives its first two letters in lower case.
        /// </summary>
        private static string CodeOf(string language)
        {
            var culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                .FirstOrDefault(c => string.Equals(c.EnglishName, language, StringComparison.OrdinalIgnoreCase));
            return culture != null && culture.TwoLetterISOLanguageName.Length == 2
                ? culture.TwoLetterISOLanguageName
                : language.Substring(0, Math.Min(2, language.Length)).ToLowerInvariant();
        }

        private static string FindFile()
        {
            var dir = Environment.GetEnvironmentVariable("GAME_CONTENT_PATH");
            if (!string.IsNullOrEmpty(dir))
                return File.Exists(Path.Combine(dir, FileName)) ? Path.Combine(dir, FileName) : null;

            foreach (var start in new[] { Path.GetDirectoryName(typeof(LocalizationManager).Assembly.Location), Directory.GetCurrentDirectory() })
            {
                for (var d = start == null ? null : new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    var candidate = Path.Combine(d.FullName, "006_Evdarel", "data", FileName);
                    if (File.Exists(candidate))
                        return candidate;
                }
            }

            return null;
        }

        private sealed class Table
        {
            public readonly List<string> Languages = new List<string>();
            public readonly List<string> Codes = new List<string>();
            public readonly Dictionary<string, string[]> Texts = new Dictionary<string, string[]>();
        }
    }
}
