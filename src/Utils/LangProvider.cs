/*
 * Loads a language's key=value text resource into an in-memory dictionary held by one shared
 * instance, and answers text lookups from it. LoadSystemLanguage maps the device language to a
 * Language value and calls LoadLanguage. LoadLanguage builds a resource path under "Lang", clears
 * the dictionary and refills it by parsing the file line by line. GetText reads that same
 * dictionary through Instance, so before any load every key comes back with an invalid-key suffix.
 * Loading NONE, or the language already loaded, only logs and keeps the current entries.
 */
using Assets.Scripts.Utils;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public sealed class LangProvider
    {
        /// <summary>
        /// Created when the class loads, and the private constructor blocks any other instance, so
        /// GetText and all loads share this one dictionary.
        /// </summary>
        public static LangProvider Instance = new LangProvider();
        public const string LOL_P4SS = "PLACEHOLDER_PASSWORD";
        private const string LANG_FOLDER = "Lang";

        /// <summary>
        /// Starts at NONE so that the first LoadLanguage call with a real language passes the
        /// already-loaded check.
        /// </summary>
        private Language loadedLanguage = Language.NONE;
        private Dictionary<string, string> sentenceDictionary = new Dictionary<string, string>();

        private LangProvider() { }

        /// <summary>
        /// Carrega o Idioma atual do sistema.
        /// </summary>
        public Language LoadSystemLanguage()
        {
            // Only Portuguese and Spanish are matched; every other system language falls back to
            // EN_US, so FR_FR is never chosen here.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Portuguese:
                    LoadLanguage(Language.PT_BR);
                    return Language.PT_BR;

                case SystemLanguage.Spanish:
                    LoadLanguage(Language.ES_ES);
                    return Language.ES_ES;

                default:
                    LoadLanguage(Language.EN_US);
                    return Language.EN_US;
            }
        }

        /// <summary>
        /// Carrega um Idioma para a memoria.
        /// </summary>
        public void LoadLanguage(Language language)
        {
            // This check runs first, so calling again with the current language keeps the
            // dictionary as it is instead of reparsing the file.
            if (loadedLanguage == language)
            {
                Debug.Log("Tentou dar LoadLanguage em uma linguagem '" + language + "' que já foi carregada.");
                return;
            }

            if (language == Language.NONE)
            {
                Debug.Log("Tentou dar LoadLanguage na linguagem NONE.");
                return;
            }

            // loadedLanguage is set only after FillDictionary returns, so a parse exception leaves
            // it at the previous language while the dictionary holds only the lines read before
            // the bad one.
            TextAsset dictionary = GetLanguageAsset(language);

            sentenceDictionary.Clear();
            FillDictionary(dictionary.text);
            loadedLanguage = language;
        }

        /// <summary>
        /// On a miss it returns the key plus " Chave inválida", e.g. "MENU_PLAY" gives "MENU_PLAY
        /// Chave inválida", so a missing key shows up on screen instead of throwing.
        /// </summary>
        public static string GetText(string key)
        {
            string value;
            if (Instance.sentenceDictionary.TryGetValue(key, out value))
                return value;

            return key + " Chave inválida";
        }

        private TextAsset GetLanguageAsset(Language language)
        {
            // The path is relative to a Resources folder and has no extension, e.g. PT_BR gives
            // "Lang/pt-br".
            string path = LANG_FOLDER + '/';
            switch (language)
            {
                case Language.PT_BR:
                    path += "pt-br";
                    break;

                case Language.EN_US:
                    path += "en-us";
                    break;

                case Language.ES_ES:
                    path += "es-es";
                    break;

                case Language.FR_FR:
                    path += "fr-fr";
                    break;

                case Language.NONE:
                default:
                    return null;
            }

            return Resources.Load(path) as TextAsset;
        }

        private void FillDictionary(string dictionaryFromFile)
        {
            // Splits on '\n' only, so with CRLF endings each value keeps a trailing '\r'. A blank
            // line, empty or just that '\r', is skipped.
            string[] lines = dictionaryFromFile.Split('\n');

            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Length <= 1)
                    continue;

                StringBuilder chaveString = new StringBuilder();
                int j = 0;

                // The key is everything before the first '='; any later '=' belongs to the value,
                // e.g. "a=b=c" gives key "a" and value "b=c".
                for (; j < lines[i].Length; j++)
                {
                    //Caractere para fim de chave.
                    if (lines[i][j] == '=')
                        break;

                    chaveString.Append(lines[i][j]);
                }

                // Reached when the line starts with '=', in which case j is 0.
                if (chaveString.Length == 0)
                    throw new System.Exception("Arquivo de idioma corrompido, não foi encontrado nenhuma chave na linha " + i + " pos " + j);

                // j reaching the line length means no '=' was found, e.g. the line "TITLE" throws
                // here.
                if (j >= lines[i].Length)
                    throw new System.Exception("Arquivo de idioma corrompido, não foi encontrado fim de chave '=' na linha " + i);

                string chave = chaveString.ToString();

                j++; //Para pular o '='

                StringBuilder linhaString = new StringBuilder();

                for (; j < lines[i].Length; j++)
                {
                    linhaString.Append(lines[i][j]);
                }

                // Key and value are not trimmed, so spaces around '=' stay in both. Dictionary.Add
                // throws on a repeated key, which stops the load at that line.
                sentenceDictionary.Add(chave, linhaString.ToString());
            }
        }
    }
}
