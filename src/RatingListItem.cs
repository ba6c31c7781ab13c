/*
 * Backs one row of a rating list. EZData properties hold the nickname, rating, place, flags and
 * crest textures that the prefab binds to. InitGerb turns an alliance's semicolon-separated crest
 * string into icon and form textures, and InitAvatar switches the row to an avatar.
 * ShowUserStatistics and ShowAlliancePanel each subscribe a one-shot handler, send a request, and
 * open the matching panel when the reply event arrives. Clean removes both handlers.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class RatingListItem : ControlWithAvatar {
    protected RatingListItem(string prefab) : base(prefab)
    {
    }

    public Property<String> NicknameProperty = new Property<String>();
    public String Nickname
    {
        get { return NicknameProperty.Value; }
        set { NicknameProperty.Value = value; }
    }
    public Property<String> InformationProperty = new Property<String>();
    public String Information
    {
        get { return InformationProperty.Value; }
        set { InformationProperty.Value = value; }
    }
    public Property<String> RatingProperty = new Property<String>();
    public String Rating
    {
        get { return RatingProperty.Value; }
        set { RatingProperty.Value = value; }
    }
    public Property<String> PlaceValueProperty = new Property<String>();
    public String PlaceValue
    {
        get { return PlaceValueProperty.Value; }
        set { PlaceValueProperty.Value = value; }
    }
    public Property<Boolean> Top3Property = new Property<Boolean>();
    public Boolean Top3
    {
        get { return Top3Property.Value; }
        set { Top3Property.Value = value; }
    }
    public Property<Boolean> SelectedProperty = new Property<Boolean>();
    public Boolean Selected
    {
        get { return SelectedProperty.Value; }
        set { SelectedProperty.Value = value; }
    }

    public Property<Boolean> ClickEffectEnableProperty = new Property<Boolean>();
    public Boolean ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.Value; }
        set { ClickEffectEnableProperty.Value = value; }
    }
    public Property<Texture2D> FormTextureProperty = new Property<Texture2D>();
    public Texture2D FormTexture
    {
        get { return FormTextureProperty.Value; }
        set { FormTextureProperty.Value = value; }
    }
    public Property<Texture2D> IconTextureProperty = new Property<Texture2D>();
    public Texture2D IconTexture
    {
        get { return IconTextureProperty.Value; }
        set { IconTextureProperty.Value = value; }
    }
    public Property<Boolean> AvatarVisibleProperty = new Property<Boolean>();
    public Boolean AvatarVisible
    {
        get { return AvatarVisibleProperty.Value; }
        set { AvatarVisibleProperty.Value = value; }
    }
    public virtual void ShowInfoClick()
    {
    }
    /// <summary>
    /// Pressing turns the click effect on and releasing turns it off, both through the bound
    /// ClickEffectEnable property.
    /// </summary>
    public void PressStart() { ClickEffectEnable = true; }
    public void PressEnd() { ClickEffectEnable = false; }

    public override void Clean()
    {
        base.Clean();
        // In C#, removing a handler that was never added does nothing, so both removals run
        // unconditionally in case a request is still pending.
        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
    }
    protected void InitGerb(Data.AllianceData alliance)
    {
        // The avatar is hidden first, so it stays off even when a malformed crest string makes the
        // method return early.
        AvatarVisible = false;
        // The crest string must split into exactly four parts: icon, form, color and key, and the
        // key is only checked for being non-empty. Each number is shifted by one before lookup, so
        // "3;1;2;k" reads icon entry 4, color entry 3 and, within that color, form entry 2. A
        // non-numeric part makes Convert.ToInt32 throw.
        var _settings = alliance.Gerb.Split(new[] { ';' });
        if( _settings.Length != 4)   return;
        string iconId = _settings[0];
        string formId = _settings[1];
        string colorId = _settings[2];
        string iconKey = _settings[3];
        if( iconId.Length > 0 && formId.Length > 0 && colorId.Length > 0 && iconKey.Length > 0 )
        {
            string icon = CoreBase.Game.Dictionary.AllianceCrestsIcons[ Convert.ToInt32( iconId ) + 1 ].AssetId;
            SetImage(IconTextureProperty, icon, false);
            // The form comes from the chosen color's own Forms table, so the color has to be
            // resolved first.
            CrestColor color = (CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[ Convert.ToInt32( colorId ) + 1 ];
            string form = color.Forms[Convert.ToInt32(formId) + 1].AssetId;
            SetImage(FormTextureProperty, form, false);
        }
    }
    protected override void InitAvatar(string avatarUrl)
    {
        AvatarVisible = true;
        base.InitAvatar(avatarUrl);
    }
    
    private Transform _content;
    /// <summary>
    /// Finds the Content child once and caches it. Nothing changes if there is no instance or no
    /// such child, and SetImages is called on show only while _firstTimeContentVisible is still
    /// set.
    /// </summary>
    public void SetContentVisible(bool visible)
    {
        if (!Instance) return;
        if (!_content)
            _content = Instance.transform.Find("Content");
        if (!_content) return;
        _content.gameObject.SetActive(visible);

        if (visible && _firstTimeContentVisible)
            SetImages();
    }
    bool _firstTimeContentVisible = true;
    /// <summary>
    /// Overrides load their images here and must call this base version, because it clears
    /// _firstTimeContentVisible. Without that call, every later show reloads the images.
    /// </summary>
    protected virtual void SetImages()
    {
        _firstTimeContentVisible = false;
    }



    protected void ShowUserStatistics(int userId)
    {
        // The handler removes itself on the first StatisticReceived event and opens the panel for
        // the statistic that event carries.
        CoreBase.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
        CoreBase.Game.EnemyManager.RequestStatistic(userId);
    }
    void UserStatisticReceivedHandler(Data.UserStatistic user)
    {
        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        PanelManager.ShowEnemyPlayerPanel(user, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }



    protected void ShowAlliancePanel(int allianceId)
    {
        // Uses the same one-shot pattern. The handler passes both the id and the whole alliance
        // object to EnemyAlliancePanel, then plays the alliance sound.
        CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
        CoreBase.Game.AllianceManager.GetAllianceInfo( allianceId );
    }

    void EnemyAllianceInfoHandler(Data.AllianceData alliance)
    {
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        PanelData panelData = new PanelData();
        panelData.Set("allianceId", alliance.Id);
        panelData.Set("alliance", alliance);
        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), panelData);
        SoundManager.Instance.PlaySoundByName("alliance");
    }
}
