/*
 * Holds game settings on a Unity component. Public fields are editable in the Inspector and
 * serialized with the scene or prefab. HideInInspector fields stay serialized but hidden.
 * NonSerialized fields always start from the defaults written here. IsSameLoginId is the only
 * derived value.
 */
using System;
using SimpleJson;
using UnityEngine;

public class Parameters : MonoBehaviour
{
	public const string BundleIdentifier = "com.braredex.throne";

	public const int CompactDialogWidth = 566;

	public const int MiniChatWidth = 768;

	public string BaseLoginId;

	public string LoginId;

	public string FacebookToken;

	public string FacebookUID;

	public string VersionValue;

	[HideInInspector]
	public Version Version;

	public int MAX_MAP_X_COORD = 512;

	public int MAX_MAP_Y_COORD = 1024;

	public bool IsDebug = true;

	public bool IsDebugVerbose = true;

	public bool IsDebugVerbose2;

	public bool DebugFacebook;

	public bool ShowPlacements;

	public string Ip = "192.168.0.222";

	public int Port = 9999;

	public string FaqUrl = "http://faq.example/throne/{0}/main.html";

	public string HelpUrl = "http://support.example/ticketcreator/vikings/ticket/create";

	public string DictionaryBundleUrl = string.Empty;

	public string TextureCompression = "atc";

	public bool CacheBundles = true;

	public JSONArray BrokenProfiles;

	public bool RateUsEnabled = true;

	public bool CustomCaching;

	[HideInInspector]
	public bool LowMemoryConfig;

	[HideInInspector]
	public bool LowTexturesConfig;

	/// <summary>
	/// Unity does not serialize readonly fields, so this value is always one seventeenth.
	/// </summary>
	[HideInInspector]
	public readonly float LoadStepLength = 1f / 17f;

	public int MaxPauseTime = 300;

	[HideInInspector]
	public bool UnloadCityMap = true;

	[HideInInspector]
	public bool UnloadGlobalMap = true;

	[HideInInspector]
	public int UnloadTextureDelay = 15;

	[NonSerialized]
	public bool FreezeAnimationOnScroll;

	[NonSerialized]
	public bool FreezeOffectsOnScroll;

	[NonSerialized]
	public int CityMapStaticFramerate = 30;

	[NonSerialized]
	public int CityMapDynamicFramerate = 60;

	[NonSerialized]
	public int UIFramerate = 30;

	[NonSerialized]
	[HideInInspector]
	public bool HaveWritePermissions = true;

	[NonSerialized]
	[HideInInspector]
	public bool SupportOpenGL3;

	public string MainJsonRoot = "http://live.example/throne/";

	public bool PlayIntroInEditor;

	/// <summary>
	/// Six two-letter language codes. The array is static, so it is neither serialized nor shown in
	/// the Inspector.
	/// </summary>
	public static readonly string[] KnownLanguages = new string[6]
	{
		"ru",
		"en",
		"sp",
		"de",
		"fr",
		"it"
	};

	/// <summary>
	/// Uses string equality, so two null ids also count as the same.
	/// </summary>
	public bool IsSameLoginId => BaseLoginId == LoginId;
}
