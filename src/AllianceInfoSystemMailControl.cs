/*
 * Shows an alliance's crest, name, leader, might, member count and language in a system mail, then
 * completes the block from a server lookup. CreateControls fills in what the mail already holds,
 * adds error 1037 to WarningsToIgnore, attaches ErrorHandler and AllianceDescriptionHandler, and
 * requests the alliance info. Whichever handler deals with the outcome removes 1037 again,
 * detaches both handlers, writes 'AllianceNotExists' into Data, sets ClanIsEmpty and moves the
 * info area. InfoBtnClick makes a second request whose reply opens the alliance panel, and Clean
 * detaches every handler still attached.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceInfoSystemMailControl : SystemCommonBlock
{
    /// <summary>
    /// Server error code that ErrorHandler treats as a missing alliance; it sits in
    /// WarningsToIgnore only while the lookup is pending.
    /// </summary>
    private const int AllianceNotFoundError = 1037;

    private readonly EZData.Property<string> _privateAllianceNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateAllianceDescriptionProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateLeaderNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateMightValueProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateMembersCountProperty = new EZData.Property<string>();

    private readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<Texture2D> _privateFormTextureProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<bool> _privateEffectVisibleProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateClanIsEmptyProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateClanNotExistsTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateLanguageTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateLanguageIcon = new EZData.Property<string>();

    /// <summary>
    /// Position of the info area, taken from GetDecriptionInfoPosition after a successful reply and
    /// from GetErrorInfoPosition after error 1037.
    /// </summary>
    private readonly EZData.Property<Vector3> _privateInfoPositionProperty = new EZData.Property<Vector3>();

    public EZData.Property<string> AllianceNameProperty
    {
        get
        {
            return _privateAllianceNameProperty;
        }
    }

    public string AllianceName
    {
        get
        {
            return AllianceNameProperty.GetValue();
        }
        set
        {
            AllianceNameProperty.SetValue(value);
        }
    }

    public EZData.Property<string> AllianceDescriptionProperty
    {
        get
        {
            return _privateAllianceDescriptionProperty;
        }
    }

    public string AllianceDescription
    {
        get
        {
            return AllianceDescriptionProperty.GetValue();
        }
        set
        {
            AllianceDescriptionProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LeaderNameProperty
    {
        get
        {
            return _privateLeaderNameProperty;
        }
    }

    public string LeaderName
    {
        get
        {
            return LeaderNameProperty.GetValue();
        }
        set
        {
            LeaderNameProperty.SetValue(value);
        }
    }

    public EZData.Property<string> MightValueProperty
    {
        get
        {
            return _privateMightValueProperty;
        }
    }

    public string MightValue
    {
        get
        {
            return MightValueProperty.GetValue();
        }
        set
        {
            MightValueProperty.SetValue(value);
        }
    }

    public EZData.Property<string> MembersCountProperty
    {
        get
        {
            return _privateMembersCountProperty;
        }
    }

    public string MembersCount
    {
        get
        {
            return MembersCountProperty.GetValue();
        }
        set
        {
            MembersCountProperty.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> IconTextureProperty
    {
        get
        {
            return _privateIconTextureProperty;
        }
    }

    public Texture2D IconTexture
    {
        get
        {
            return IconTextureProperty.GetValue();
        }
        set
        {
            IconTextureProperty.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> FormTextureProperty
    {
        get
        {
            return _privateFormTextureProperty;
        }
    }

    public Texture2D FormTexture
    {
        get
        {
            return FormTextureProperty.GetValue();
        }
        set
        {
            FormTextureProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> EffectVisibleProperty
    {
        get
        {
            return _privateEffectVisibleProperty;
        }
    }

    public bool EffectVisible
    {
        get
        {
            return EffectVisibleProperty.GetValue();
        }
        set
        {
            EffectVisibleProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> ClanIsEmptyProperty
    {
        get
        {
            return _privateClanIsEmptyProperty;
        }
    }

    public bool ClanIsEmpty
    {
        get
        {
            return ClanIsEmptyProperty.GetValue();
        }
        set
        {
            ClanIsEmptyProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ClanNotExistsTextProperty
    {
        get
        {
            return _privateClanNotExistsTextProperty;
        }
    }

    public string ClanNotExistsText
    {
        get
        {
            return ClanNotExistsTextProperty.GetValue();
        }
        set
        {
            ClanNotExistsTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LanguageTextProperty
    {
        get
        {
            return _privateLanguageTextProperty;
        }
    }

    public string LanguageText
    {
        get
        {
            return LanguageTextProperty.GetValue();
        }
        set
        {
            LanguageTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LanguageIconProperty
    {
        get
        {
            return _privateLanguageIcon;
        }
    }

    public string LanguageIcon
    {
        get
        {
            return LanguageIconProperty.GetValue();
        }
        set
        {
            LanguageIconProperty.SetValue(value);
        }
    }

    public EZData.Property<Vector3> InfoPositionProperty
    {
        get
        {
            return _privateInfoPositionProperty;
        }
    }

    public Vector3 InfoPosition
    {
        get
        {
            return InfoPositionProperty.GetValue();
        }
        set
        {
            InfoPositionProperty.SetValue(value);
        }
    }

    public AllianceInfoSystemMailControl() : base("AllianceInfoBlock")
    {
    }
    /// <summary>
    /// Virtual so that a subclass may map the language code to an icon in its own way.
    /// </summary>
    protected virtual void SetLanguageIcon(string icon)
    {
        LanguageIcon = LanguageInitializer.getLanguageIcons(icon);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The crest is loaded only when the alliance has a crest string; otherwise both textures
        // stay unset.
        if (!string.IsNullOrEmpty(Alliance.Gerb))
            LoadArms();

        AllianceName = "[" + Alliance.Tag + "] " + Alliance.Name;
        LeaderName = DataHelper.GetUserName(Alliance.Leader);
        MightValue = Helper.FormatNumberWithSeparator(Alliance.Power, ",");
        // Holds the count alone for now; a successful reply appends '/max' to it.
        MembersCount = Alliance.MembersCount.ToString();
        ClanNotExistsText = Language.Types_Of_System_Messages.Title[4].Value;
        string language = Alliance.Language;
        // An alliance with no language falls back to its leader's alliance language. If that is
        // also missing, the empty value is passed on unchanged.
        if (string.IsNullOrEmpty(language) && Alliance.Leader != null && Alliance.Leader.Alliance != null)
            language = Alliance.Leader.Alliance.Language;
        SetLanguageIcon(language);
        LanguageText = LanguageInitializer.getLanguageName(language);
        // Order matters here. Code 1037 is placed in WarningsToIgnore and both handlers are
        // attached before the request goes out, so whichever outcome arrives is handled.
        CoreBase.Game.WarningsToIgnore.Add(AllianceNotFoundError);
        CoreBase.Server.Error.Error += ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo += AllianceDescriptionHandler;
        CoreBase.Game.AllianceManager.GetAllianceInfo(Alliance.Id);
        EffectVisible = false;
    }

    protected virtual Vector3 GetDecriptionInfoPosition()
    {
        return new Vector3(0f, -10f); 
    }

    /// <summary>
    /// Both positions are virtual; the error position sits 96 units below the description position
    /// (-106 against -10).
    /// </summary>
    protected virtual Vector3 GetErrorInfoPosition()
    {
        return new Vector3(0f, -106f); 
    }

    /// <summary>
    /// Successful reply. Replies for other alliances are ignored; for this clan it removes the
    /// muted warning and both subscriptions first.
    /// </summary>
    private void AllianceDescriptionHandler(Data.AllianceData aInfo)
    {
        // Null replies and replies for other alliance Ids are skipped, and this handler stays
        // subscribed until the matching reply arrives.
        if (aInfo == null || aInfo.Id != Alliance.Id)
            return;
        CoreBase.Game.WarningsToIgnore.Remove(AllianceNotFoundError);
        CoreBase.Server.Error.Error -= ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceDescriptionHandler;
        Data.Set("AllianceNotExists", false);
        AllianceDescription = aInfo.Description;
        // Appends the capacity to the count set in CreateControls: '12' becomes '12/50' when
        // MaxMembers is 50.
        MembersCount += "/" + aInfo.MaxMembers;
        // The reply's language replaces the one derived in CreateControls, including any leader
        // fallback.
        LanguageText = LanguageInitializer.getLanguageName(aInfo.Language);
        SetLanguageIcon(aInfo.Language);
        ClanIsEmpty = false;
        InfoPosition = GetDecriptionInfoPosition();
        // Asks the parent to update once the text and position have changed.
        Parent.Update();
    }

    private void ErrorHandler(int err)
    {
        // Any other error code is ignored and leaves both handlers subscribed.
        if (err != AllianceNotFoundError)
            return;
        if (CoreBase.Game != null && CoreBase.Game.WarningsToIgnore != null)
            CoreBase.Game.WarningsToIgnore.Remove(AllianceNotFoundError);
        CoreBase.Server.Error.Error -= ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceDescriptionHandler;
        // With 'AllianceNotExists' true, InfoBtnClick does nothing, and AcceptSystemMailControl
        // reads the same key to disable its buttons.
        Data.Set("AllianceNotExists", true);
        ClanIsEmpty = true;
        InfoPosition = GetErrorInfoPosition();
        if (Parent != null)
            Parent.Update();
    }

    public override void Clean()
    {
        // Detaches all three handlers whether or not they are still attached, so no reply arriving
        // after cleanup reaches this block.
        base.Clean();
        CoreBase.Server.Error.Error -= ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceDescriptionHandler;
    }

    public void InfoBtnClick()
    {
        // The click is ignored while a server command is pending, while a panel is opening, or
        // once the alliance is known to be missing.
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening || Data.Get<bool>("AllianceNotExists"))
            return;
        // Attaches a one-shot handler before requesting fresh info.
        CoreBase.Server.Alliance.AllianceInfo += AllianceInfoHandler;
        CoreBase.Game.AllianceManager.GetAllianceInfo(Alliance.Id);
    }

    private void AllianceInfoHandler(Data.AllianceData aInfo)
    {
        // Unsubscribes on the first AllianceInfo reply it receives, without checking its Id, and
        // opens the alliance panel with that data.
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
        var data = new PanelData();
        data.Set("alliance", aInfo);
        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance", string.Empty);
    }

    private void LoadArms()
    {
        // The crest string must split on ';' into exactly four non-empty parts: icon, form, hue
        // and form color. For '3;1;5;2' the icon comes from AllianceCrestsIcons[4], the hue picks
        // AllianceCrestsColors[6], and the form is that color's Forms[2]. A non-numeric part makes
        // Convert.ToInt32 throw.
        string[] list = Alliance.Gerb.Split(new[] { ';' });
        if (list.Length != 4)
            return;
        string iconId = list[0];
        string formId = list[1];
        string hueId = list[2];
        string formColorId = list[3];
        if (iconId.Length > 0 && formId.Length > 0 && hueId.Length > 0 && formColorId.Length > 0)
        {
            string ico = CoreBase.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(iconId) + 1].AssetId;
                SetImage(IconTextureProperty, ico);
            // The color entry is cast to CrestColor, whose Forms list supplies the form asset.
            var crest = (CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(hueId) + 1];
            var form = crest.Forms[Convert.ToInt32(formId) + 1].AssetId;
                SetImage(FormTextureProperty, form);
        }
    }

    public void OnItemOver()
    {
        // Hovering turns EffectVisible on and leaving turns it off; CreateControls starts it off.
        EffectVisible = true;
    }

    public void OnItemOut()
    {
        EffectVisible = false;
    }
}
