/*
 * Picks the game language and loads its localized text. GetLanguage takes the code from the saved
 * "Lang" preference, else from the device language, and falls back to "en" when the code is not in
 * Parameters.KnownLanguages. InitDefaults parses a defaults file from Resources synchronously.
 * Init instead fetches the language bundle through LoadLanguage and parses it in a job via
 * Language.initialize, then runs the caller's callback and raises LanguageChanged. currentLang is
 * the shared state that lets repeated Init calls skip reloading, and ChangeLanguage stores a new
 * preference and then calls CoreBase.Instance.BeginGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJson;

public class LanguageInitializer : MonoBehaviour
{
    #region Languages

    /// <summary>
    /// Raised after Init has parsed a newly loaded language and run its callback;
    /// StaticLanguageBinding subscribes here to retranslate.
    /// </summary>
    public static event EmptyHandler LanguageChanged;
    /// <summary>
    /// Code of the language Init last loaded, null until the first load; Init compares against it
    /// to decide whether to reload.
    /// </summary>
    public static string currentLang;

    private static Dictionary<string, int> th = null;
    private static Dictionary<string, int> tj = null;

    /// <summary>
    /// True for the jp, kr and tr codes only; any other value, including null, gives false.
    /// </summary>
    public static bool IsEastern
    {
        get { return currentLang == "jp" || currentLang == "kr" || currentLang == "tr"; }
    }

    /// <summary>
    /// Maps a two-letter code to its display name from Language.Settings_Dialog; null or empty
    /// yields the English name, and an unlisted code such as "zh" comes back unchanged.
    /// </summary>
    public static string getLanguageName(string lang)
    {
        if (string.IsNullOrEmpty(lang))
        {
            return Language.Settings_Dialog.English;
        }
        switch (lang)
        {
            case "ru": return Language.Settings_Dialog.Russian;
            case "en": return Language.Settings_Dialog.English;
            case "de": return Language.Settings_Dialog.German;
            case "fr": return Language.Settings_Dialog.French;
            case "it": return Language.Settings_Dialog.Italian;
            case "sp": return Language.Settings_Dialog.Spanish;
            case "jp": return Language.Settings_Dialog.Japanish;
            case "kr": return Language.Settings_Dialog.Korean;
            case "tr": return Language.Settings_Dialog.Turkish;
            default: return lang;
        }
    }

    /// <summary>
    /// Maps a code to an icon key that differs from the code for en (UK) and sp (ES); unlisted
    /// codes, and null through the default branch, are returned as given.
    /// </summary>
    public static string getLanguageIcons(string lang)
    {
        switch (lang)
        {
            case "ru": return "RU";
            case "en": return "UK";
            case "de": return "DE";
            case "fr": return "FR";
            case "it": return "IT";
            case "sp": return "ES";
            case "jp": return "JP";
            case "kr": return "KR";
            case "tr": return "TR";
            default: return lang;
        }
    }

    //Returns 2 lettered language for the whole Vikings project
    public static string systemLanguage()
    {
        // Any device language not listed, and Unknown, ends up as "EN"; the result is lowercased,
        // so Spanish gives "sp", matching the codes used elsewhere in this class.
        SystemLanguage lang = Application.systemLanguage;
        string langname = "EN";
        switch (lang)
        {
            case SystemLanguage.Afrikaans: langname = "AF"; break;
            case SystemLanguage.Arabic: langname = "AR"; break;
            case SystemLanguage.Basque: langname = "EU"; break;
            case SystemLanguage.Belarusian: langname = "BY"; break;
            case SystemLanguage.Bulgarian: langname = "BG"; break;
            case SystemLanguage.Catalan: langname = "CA"; break;
            case SystemLanguage.Chinese: langname = "ZH"; break;
            case SystemLanguage.Czech: langname = "CS"; break;
            case SystemLanguage.Danish: langname = "DA"; break;
            case SystemLanguage.Dutch: langname = "NL"; break;
            case SystemLanguage.English: langname = "EN"; break;
            case SystemLanguage.Estonian: langname = "ET"; break;
            case SystemLanguage.Faroese: langname = "FO"; break;
            case SystemLanguage.Finnish: langname = "FI"; break;
            case SystemLanguage.French: langname = "FR"; break;
            case SystemLanguage.German: langname = "DE"; break;
            case SystemLanguage.Greek: langname = "EL"; break;
            case SystemLanguage.Hebrew: langname = "IW"; break;
            case SystemLanguage.Hungarian: langname = "HU"; break;
            case SystemLanguage.Icelandic: langname = "IS"; break;
            case SystemLanguage.Indonesian: langname = "IN"; break;
            case SystemLanguage.Italian: langname = "IT"; break;
            case SystemLanguage.Japanese: langname = "JP"; break;
            case SystemLanguage.Korean: langname = "KR"; break;
            case SystemLanguage.Latvian: langname = "LV"; break;
            case SystemLanguage.Lithuanian: langname = "LT"; break;
            case SystemLanguage.Norwegian: langname = "NO"; break;
            case SystemLanguage.Polish: langname = "PL"; break;
            case SystemLanguage.Portuguese: langname = "PT"; break;
            case SystemLanguage.Romanian: langname = "RO"; break;
            case SystemLanguage.Russian: langname = "RU"; break;
            case SystemLanguage.SerboCroatian: langname = "SH"; break;
            case SystemLanguage.Slovak: langname = "SK"; break;
            case SystemLanguage.Slovenian: langname = "SL"; break;
            case SystemLanguage.Spanish: langname = "SP"; break;
            case SystemLanguage.Swedish: langname = "SV"; break;
            case SystemLanguage.Thai: langname = "TH"; break;
            case SystemLanguage.Turkish: langname = "TR"; break;
            case SystemLanguage.Ukrainian: langname = "UK"; break;
            case SystemLanguage.Unknown: langname = "EN"; break;
            case SystemLanguage.Vietnamese: langname = "VI"; break;
        }
        return langname.ToLower();
    }

    /// <summary>
    /// Resolution order is saved preference, then device language, then "en" when the candidate is
    /// not in Parameters.KnownLanguages; e.g. no preference on a Chinese device gives "zh", which
    /// becomes "en" unless it is listed.
    /// </summary>
    private static string GetLanguage()
    {
        string lang = PlayerPrefs.GetString("Lang", string.Empty);
        if (lang.Length <= 0)
        {
            lang = systemLanguage();
        }
        if (!Parameters.KnownLanguages.Contains(lang))
        {
            lang = "en";
        }
        return lang;
    }

    /// <summary>
    /// Loads synchronously from Resources rather than from the bundle Init uses, falling back to
    /// localization/en when no asset exists for the resolved code.
    /// </summary>
    public static void InitDefaults()
    {
        string lang = GetLanguage();
        
        // Language defaults should load from Resources
        TextAsset langAsset = Resources.Load<TextAsset>("localization/" + lang);
        if (!langAsset)
        {
            langAsset = Resources.Load<TextAsset>("localization/en");
        }
        LanguageDefaults.Init(langAsset.text);
        Resources.UnloadAsset(langAsset);
    }

    public static void Init(Action callback)
    {
        string lang = GetLanguage();

        // When the language is already loaded, the callback runs at once with no reload, so
        // StaticLanguageBinding can call Init on every translate cheaply.
        if (currentLang == lang)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        LoadLanguage(lang, delegate (TextAsset langAsset)
        {
            // Set as soon as the asset arrives, before the parse in the job below has finished.
            currentLang = lang;
            // The text is copied out before the asset is unloaded so the job can still use it.
            string text = langAsset.text;
            Resources.UnloadAsset(langAsset);

            ThreadHelper.WaitJob(delegate
                {
                    Language.initialize(text);

                    // Each property is read once inside the job and the values are discarded; only
                    // the reads matter, and they happen before the completion delegate runs.
                    JSONArray j;
                    j = Language.Hero_Skills.Name;
                    j = Language.Hero_Skills.Description;

                    j = Language.Buildings.Name;
                    j = Language.Buildings.Description_short;
                    j = Language.Buildings.Description_full;

                    j = Language.Units.Name;
                    j = Language.Units.Description_short;
                    j = Language.Units.Description_full;

                    j = Language.Quests.QuestsName;
                    j = Language.Quests.Quests_Description;

                    j = Language.Vip_Bonuses_Screen.BonusList;

                    j = Language.Tasks.Title;

                    j = Language.Armors.Armors_Name;
                    j = Language.Researches.Name;
                    j = Language.Researches.Description_tech;

                    j = Language.Items.Name;
                    j = Language.Items.Description_tech;
                }, delegate
                {
                    // The caller's callback runs before LanguageChanged is raised, so the caller
                    // is handled ahead of the subscribers.
                    if (callback != null)
                    {
                        callback();
                    }

                    if (LanguageChanged != null)
                    {
                        LanguageChanged();
                    }
                });
        });
    }

    /// <summary>
    /// Requests localization/&lt;lang&gt;.unity3d from the Configs bundle, e.g.
    /// "localization/de.unity3d", and unloads that path only after action has consumed the asset.
    /// </summary>
    public static void LoadLanguage(string lang, Action<TextAsset> action)
    {
        string languagePath = "localization/" + lang + ".unity3d";
        Bundles.Configs.Load(new LoadWaiter<TextAsset>
        {
            Preload = false, sender = CoreBase.Instance, Callback = delegate(TextAsset langAsset)
            {
                action(langAsset);
                Bundles.Configs.UnloadAsset(languagePath);
            }
        }, languagePath);
    }

    /// <summary>
    /// Saves the choice under the same "Lang" key that GetLanguage reads; currentLang is left as
    /// is, so the next Init sees a different code and reloads.
    /// </summary>
    public static void ChangeLanguage(string lang)
    {
        PlayerPrefs.SetString("Lang", lang);
        CoreBase.Instance.BeginGame();
    }

    #endregion
}
