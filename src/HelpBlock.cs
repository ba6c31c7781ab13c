using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

/// <summary>
/// The help links. Their addresses come from the game's main.json (BundlesPreloader sets them):
/// one per language, the "new" ones as a language-to-address table that wins over the old pair.
/// Questions go to the support ticket system when it is on, else to the support page.
/// </summary>
public class HelpBlock : DynamicControl
{
	public static string FBGroupnUrl;
	public static string HelpUrlRu;
	public static string HelpUrlEn;
	public static string QuestionUrlRu;
	public static string QuestionUrlEn;
	public static bool SupportTiketSystemEnabled;
	public static string SupportTiketSystemUrl;

	private static readonly Dictionary<string, string> _helpUrls = new Dictionary<string, string>();
	private static readonly Dictionary<string, string> _questionUrls = new Dictionary<string, string>();

	public HelpBlock()
		: base("AboutGame/HelpBlock")
	{
	}

	public static string HelpUrl
	{
		get { return LocalUrl(_helpUrls, HelpUrlRu, HelpUrlEn); }
	}

	public static string QuestionUrl
	{
		get { return LocalUrl(_questionUrls, QuestionUrlRu, QuestionUrlEn); }
	}

	public static void SetNewHelpURL(JSONNode urls)
	{
		Fill(_helpUrls, urls);
	}

	public static void SetNewnewQuestionURL(JSONNode urls)
	{
		Fill(_questionUrls, urls);
	}

	/// <summary>Opens where the player asks support a question.</summary>
	public static void OpenQuestionWindow(bool fromError)
	{
		if (SupportTiketSystemEnabled && !string.IsNullOrEmpty(SupportTiketSystemUrl) && !fromError)
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SupportTicketPanel>());
			return;
		}
		OpenUrl(QuestionUrl);
	}

	public static void OpenHelpWindow()
	{
		OpenUrl(HelpUrl);
	}

	public static void OpenCommunityWindow()
	{
		OpenUrl(FBGroupnUrl);
	}

	public void HelpClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		OpenHelpWindow();
	}

	public void QuestionClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		OpenQuestionWindow(false);
	}

	public void CommunityClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		OpenCommunityWindow();
	}

	private static void OpenUrl(string url)
	{
		if (!string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
	}

	private static void Fill(Dictionary<string, string> table, JSONNode urls)
	{
		var obj = urls as JSONClass;
		if (obj == null)
		{
			return;
		}
		table.Clear();
		foreach (var key in obj.GetKeys())
		{
			table[key] = obj[key].Value;
		}
	}

	/// <summary>The table's address for the current language, else its English one, else the old pair.</summary>
	private static string LocalUrl(Dictionary<string, string> table, string ru, string en)
	{
		string url;
		var lang = LanguageInitializer.currentLang ?? "en";
		if (table.TryGetValue(lang, out url) || table.TryGetValue("en", out url))
		{
			return url;
		}
		return lang == "ru" && !string.IsNullOrEmpty(ru) ? ru : en;
	}
}
