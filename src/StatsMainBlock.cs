/*
 * Shows a player's statistics block. It reads the "user" UserStatistic from the control data, adds
 * one StatsMainBlockItem row per stat (power, alliance, city, kingdom, arrival kingdom, VIP,
 * title), and sets bindable properties for the avatar, alliance crest, title icon and marker.
 * CreateControls fixes the order: flag, alliance visibility, icon position, stats, then crest. An
 * alliance click requests that alliance's info and opens EnemyAlliancePanel when the server's
 * AllianceInfo event fires; Clean removes that handler and hides the GUI object renderer. Virtual
 * hooks let subclasses change colors, the alliance row, the icon position and work after the
 * stats.
 */
using System;
using System.Collections.Generic;

using Data;

using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

public class StatsMainBlock : DynamicControl
{
	#region Locatial Constants

    /// <summary>
    /// Player icon x positions used in InitStats: -288 without an alliance, -128 with one.
    /// </summary>
    private const int IconInitialX = -288;
    private const int IconShiftX = -128;
    private const int LabelsInitialY = -7;
    private const int LabelsShiftY = 31;
	
    #endregion
    #region Local Properties
	
    /// <summary>
    /// Each private EZData property below backs a public pair: a Property getter for binding and a
    /// typed accessor that reads and writes its value.
    /// </summary>
    private readonly EZData.Property<Vector3> _privatePlayerIconPositionProperty = new EZData.Property<Vector3>();

    private readonly EZData.Property<Vector3> _privatePowerCaptionPositionProperty = new EZData.Property<Vector3>();

    private readonly EZData.Property<Vector3> _privatePowerPositionProperty = new EZData.Property<Vector3>();

    private readonly EZData.Property<bool> _privateIsAllianceVisibleProperty = new EZData.Property<bool>();

    private readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<Texture2D> _privateFormTextureProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<Vector3> _privatePlayerIconLocalPositionProperty = new EZData.Property<Vector3>();

    private readonly EZData.Property<Texture2D> _privateAvatarProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<bool> _privateDignityIconVisibleProperty = new EZData.Property<bool>();
        
    private readonly EZData.Property<Texture2D> _privateDignityImageProperty = new EZData.Property<Texture2D>();

    /// <summary>
    /// MarkerIsEnabled and IsEnemy stay false unless InitStats finds the viewed user's phantom city
    /// matching the current city's kingdom.
    /// </summary>
    private readonly EZData.Property<bool> _privateMarkerIsEnabledProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateIsEnemyProperty = new EZData.Property<bool>();
    
    #endregion
    #region Constructore

    public StatsMainBlock() : base("EnemyPlayerPanel/StatsMainBlock2")
	{
	}

    #endregion
    #region Properties
    public EZData.Property<Vector3> PlayerIconPositionProperty
    {
		get
		{
			return this._privatePlayerIconPositionProperty;
		}
	}

    public Vector3 PlayerIconPosition
    {
		get
		{
			return this.PlayerIconPositionProperty.GetValue();
		}
		set
		{
			this.PlayerIconPositionProperty.SetValue(value);
		}
	}

    public EZData.Property<Vector3> PowerCaptionPositionProperty
    {
		get
		{
			return this._privatePowerCaptionPositionProperty;
		}
	}

    public Vector3 PowerCaptionPosition
    {
		get
		{
			return this.PowerCaptionPositionProperty.GetValue();
		}
		set
		{
			this.PowerCaptionPositionProperty.SetValue(value);
		}
	}

    public EZData.Property<Vector3> PowerPositionProperty
    {
		get
		{
			return this._privatePowerPositionProperty;
		}
	}

    public Vector3 PowerPosition
    {
		get
		{
			return this.PowerPositionProperty.GetValue();
		}
		set
		{
			this.PowerPositionProperty.SetValue(value);
		}
	}
    
    public EZData.Property<bool> IsAllianceVisibleProperty
    {
		get
		{
			return this._privateIsAllianceVisibleProperty;
		}
	}

	public bool IsAllianceVisible
    {
		get
		{
			return this.IsAllianceVisibleProperty.GetValue();
		}
		set
		{
			this.IsAllianceVisibleProperty.SetValue(value);
		}
	}
	
	public EZData.Property<Texture2D> IconTextureProperty
    {
		get
		{
			return this._privateIconTextureProperty;
		}
	}

    public Texture2D IconTexture
    {
		get
		{
			return this.IconTextureProperty.GetValue();
		}
		set
		{
			this.IconTextureProperty.SetValue(value);
		}
	}
    
    public EZData.Property<Texture2D> FormTextureProperty
    {
		get
		{
			return this._privateFormTextureProperty;
		}
	}

    public Texture2D FormTexture
    {
		get
		{
			return this.FormTextureProperty.GetValue();
		}
		set
		{
			this.FormTextureProperty.SetValue(value);
		}
	}
	
	public EZData.Property<Vector3> PlayerIconLocalPositionProperty
    {
		get
		{
			return this._privatePlayerIconLocalPositionProperty;
		}
	}

    public Vector3 PlayerIconLocalPosition
    {
		get
		{
			return this.PlayerIconLocalPositionProperty.GetValue();
		}
		set
		{
			this.PlayerIconLocalPositionProperty.SetValue(value);
		}
	}

    public EZData.Property<Texture2D> AvatarProperty
    {
		get
		{
			return this._privateAvatarProperty;
		}
	}

    public Texture2D Avatar
    {
		get
		{
			return this.AvatarProperty.GetValue();
		}
		set
		{
			this.AvatarProperty.SetValue(value);
		}
	}

    public EZData.Property<bool> DignityIconVisibleProperty
    {
		get
		{
			return this._privateDignityIconVisibleProperty;
		}
	}

	public bool DignityIconVisible
    {
		get
		{
			return this.DignityIconVisibleProperty.GetValue();
		}
		set
		{
			this.DignityIconVisibleProperty.SetValue(value);
		}
	}
    
    public EZData.Property<Texture2D> DignityImageProperty
    {
		get
		{
			return this._privateDignityImageProperty;
		}
	}

    public Texture2D DignityImage
    {
		get
		{
			return this.DignityImageProperty.GetValue();
		}
		set
		{
			this.DignityImageProperty.SetValue(value);
		}
	}
	public EZData.Property<bool> MarkerIsEnabledProperty
    {
		get
		{
			return this._privateMarkerIsEnabledProperty;
		}
	}

	public bool MarkerIsEnabled
    {
		get
		{
			return this.MarkerIsEnabledProperty.GetValue();
		}
		set
		{
			this.MarkerIsEnabledProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsEnemyProperty
    {
		get
		{
			return this._privateIsEnemyProperty;
		}
	}

	public bool IsEnemy
    {
		get
		{
			return this.IsEnemyProperty.GetValue();
		}
		set
		{
			this.IsEnemyProperty.SetValue(value);
		}
	}
    #endregion
    #region Methods
    /// <summary>
    /// Acts only for users in an alliance with a positive id, and not while a server command is
    /// pending or a panel is opening. It subscribes before requesting so the reply reaches
    /// EnemyAllianceInfoHandler.
    /// </summary>
    public void OnAllianceClicl()
    {
		UserData user = this.GetData<UserStatistic>("user").User;
		if (user.Alliance != null && user.Alliance.Id > 0)
        {
			if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
            {
				return;
			}
            CoreBase.Server.Alliance.AllianceInfo += new ParameterHandler<AllianceData>(this.EnemyAllianceInfoHandler);
			CoreBase.Game.AllianceManager.GetAllianceInfo(user.Alliance.Id);
		}
	}

   	/// <summary>
   	/// Opens the world-wonder panel for the Z of the user's phantom city if there is one, otherwise
   	/// of their home location.
   	/// </summary>
   	public void DignityClick()
    {
		UserStatistic data = this.GetData<UserStatistic>("user");
		if (data == null)
        {
			return;
		}
		UserData user = data.User;
        int num;
		if (user.CityPhantom != null)
        {
			num = user.CityPhantom.Point.Z;
		}
        else
        {
			num = user.Location.Point.Z;
		}
		PanelManager.ShowWorldWonderPanel(null, num, true);
	}
	
    /// <summary>
    /// Child rows are placed under Contents/childs of the prefab instance.
    /// </summary>
    public override Transform ContentTransform
    {
    	get
        {
    		return this.Instance.transform.Find("Contents/childs");
    	}
    }
    
    /// <summary>
    /// Removing the alliance handler here covers a block that is cleaned before the server replies.
    /// </summary>
    public override void Clean()
    {
		base.Clean();
		CoreBase.Server.Alliance.AllianceInfo -= new ParameterHandler<AllianceData>(this.EnemyAllianceInfoHandler);
		GUIObjectRenderer.Hide(GUIObjectType.None);
	}

    protected override void CreateControls()
    {
		base.CreateControls(); 
		this.ShowFlag();
		UserStatistic data = this.GetData<UserStatistic>("user");
		UserData user = data.User;
		this.IsAllianceVisible = (user.Alliance.Id != 0);
		// Must follow the IsAllianceVisible assignment, since the icon offset depends on it.
		this.SetPlayerIconLocalPosition();
		this.InitStats();
		this.InitAllianceCrest();
	}
    
    protected virtual void SetPlayerIconLocalPosition()
    {
		// Moves the icon 94 units right when the alliance crest is shown; y is -16 either way.
		this.PlayerIconLocalPosition = (this.IsAllianceVisible ? new Vector3(94f, -16f, 0f) : new Vector3(0f, -16f, 0f));
	}

    protected virtual void SetAllianceName(UserData user)
    {
		this.AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Information_AboutOtherPlayers_Dialog.Alliance, user.Alliance.Name), -1);
	}

    /// <summary>
    /// Hook called at the end of InitStats; empty by default.
    /// </summary>
    protected virtual void AfterStatsInit()
    {
	}

    protected override void UpdateControls()
    {
		base.UpdateControls();
        // The flag is re-shown on updates only while the block is visible.
        if (!this.Visible)
        {
			return;
		}
		this.ShowFlag();
	}
	
    protected virtual void ShowFlag()
    {
		// Picks the OpenGL ES 3 variant when supported and skips the call if that type is already
		// active.
		GUIObjectType guiobjectType = CoreBase.Params.SupportOpenGL3 ? GUIObjectType.MainCompass_OpenGLES3 : GUIObjectType.MainCompass;
        if (GUIObjectRenderer.ActiveType == guiobjectType)
        {
			return;
		}
		GUIObjectRenderer.ShowObject(guiobjectType);
	}

    /// <summary>
    /// NGUI color tags around the arrival kingdom name; InitStats closes them with "[-]".
    /// </summary>
    protected virtual string GetEnemyKingdomColor()
    {
		return "[FF1C04]";
	}
    
    protected virtual string GetYourKingdomColor()
    {
		return "[81C422]";
	}

    private void InitStats()
    {
		UserStatistic data = this.GetData<UserStatistic>("user");
		UserData user = data.User;
		this.IsAllianceVisible = (user.Alliance.Id != 0);
		// Only for another user with a phantom city. If the current city has no phantom and shares
		// Z with their home location, the marker is on as enemy; if both phantoms share Z, it is
		// on as not enemy.
		if (user.Id != CoreBase.Game.User.Id && user.CityPhantom != null)
        {
			if (CoreBase.Game.User.CurrentCity.CityPhantom == null)
            {
				if (CoreBase.Game.User.CurrentCity.Point.Z == user.Location.Point.Z)
                {
					this.MarkerIsEnabled = true;
					this.IsEnemy = true;
				}
			}
            else if (CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z == user.CityPhantom.Point.Z)
            {
				this.MarkerIsEnabled = true;
				this.IsEnemy = false;
			}
		}
		this.AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Information_AboutOtherPlayers_Dialog.Power, Helper.FormatNumberWithSeparator(user.PowerTotal, ",", false)), -1);
		if (this.IsAllianceVisible)
        {
			this.SetAllianceName(user);
		}
		// The city row is clickable; CityClickHandler navigates to the user's home location.
		StatsMainBlockItem child = this.AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Information_AboutOtherPlayers_Dialog.City, Helper.CoordToUIString(user.Location.Point, true)), -1);
		child.Click += new EmptyHandler(this.CityClickHandler);
		this.AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Common.Kingdom, CoreBase.Game.KingdomManager.KingdomsById[user.Location.KingdomId].Name), -1);
		if (user.CityPhantom != null)
        {
			// The phantom point's Z is used as the kingdom id for the arrival row.
			string text = CoreBase.Game.KingdomManager.KingdomsById[user.CityPhantom.Point.Z].Name;
			// Uncolored unless the marker was set above; then the enemy or own color applies per
			// IsEnemy.
			if (this.MarkerIsEnabled)
            {
				if (this.IsEnemy)
                {
					text = this.GetEnemyKingdomColor() + text + "[-]";
                }
                else
                {
					text = this.GetYourKingdomColor() + text + "[-]";
                }
			}
			this.AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.KingdomsWar.ArrivedFrom, text), -1);
		}
		// Any VIP level above zero shows as Active.
		this.AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Information_AboutOtherPlayers_Dialog.VipStatus, (data.UserVipLevel > 0) ? Language.Vip_Dialog.Active : Language.Vip_Dialog.Inactive), -1);
        WorldLocationData locationData;
		// Uses the phantom's location when it lies in the kingdom currently viewed, otherwise the
		// home location.
		if (user.CityPhantom != null && user.CityPhantom.Point.Z == KingdomView_v2.Instance.CurrentKingdomId)
        {
			locationData = DataHelper.GetLocationData(user.CityPhantom.Point);
		}
        else
        {
			locationData = DataHelper.GetLocationData(user.Location.Point);
		}
		bool flag = false;
        if (locationData != null)
        {
			// A title counts only when it is not Neutral and time remains; a missing location
			// means none.
			flag = (locationData.Data.DignityId != DignityId.Neutral && locationData.Data.DignityLeftTime > 0);
		}
		this.DignityIconVisible = flag;
        if (flag)
        {
			// The title name is indexed by the DignityId's integer value.
			this.AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Locations_Dialog.Title, Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)locationData.Data.DignityId].Value), -1);
			this.SetImage(this.DignityImageProperty, CoreBase.Game.Dictionary.Dignities[locationData.Data.DignityId].Image, false);
		}
        else
        {
			this.DignityImage = null;
		}
        // Only x changes, to -128 with an alliance or -288 without; y and z keep their current
        // values.
        PlayerIconPosition = new Vector3(this.IsAllianceVisible ? IconShiftX : IconInitialX, this.PlayerIconPosition.y, this.PlayerIconPosition.z);
		Helper.LoadUserAvatar(user, this.AvatarProperty);
		this.AfterStatsInit();
	}

    private void InitAllianceCrest()
    {
		if (this.IsAllianceVisible)
        {
			UserStatistic data = this.GetData<UserStatistic>("user");
			UserData user = data.User;
			// Gerb holds four ';'-separated fields: icon, form, color, and a fourth only checked
			// for being non-empty. Dictionary keys are one above each index, e.g. "0;2;1;x" gives
			// icon key 1, color key 2 and form key 3. Any other field count, or an empty field,
			// leaves both textures unset.
			string[] array = user.Alliance.Gerb.Split(new char[]
			{
				';'
			});
			if (array.Length == 4)
            {
				string text = array[0];
				string text2 = array[1];
				string text3 = array[2];
				string text4 = array[3];
				if (text.Length > 0 && text2.Length > 0 && text3.Length > 0 && text4.Length > 0)
                {
					string assetId = CoreBase.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(text) + 1].AssetId;
					this.SetImage(this.IconTextureProperty, assetId, false);
					CrestColor crestColor = (CrestColor)((object)CoreBase.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(text3) + 1]);
					string assetId2 = crestColor.Forms[Convert.ToInt32(text2) + 1].AssetId;
					this.SetImage(this.FormTextureProperty, assetId2, false);
				}
			}
		}
	}
    
    /// <summary>
    /// Unsubscribes first so one reply opens one panel, then passes the data under "alliance" to
    /// EnemyAlliancePanel.
    /// </summary>
    private void EnemyAllianceInfoHandler(AllianceData allianceData)
    {
		CoreBase.Server.Alliance.AllianceInfo -= new ParameterHandler<AllianceData>(this.EnemyAllianceInfoHandler);
		PanelData panelData = new PanelData();
		panelData.Set("alliance", allianceData);
		PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), panelData, -1f);
		SoundManager.Instance.PlaySoundByName("alliance", string.Empty);
	}
    
    /// <summary>
    /// Navigates to the home location even when the user has a phantom city.
    /// </summary>
    public void CityClickHandler()
    {
		UserStatistic data = this.GetData<UserStatistic>("user");
        CoreBase.Game.KingdomManager.NavigateToLocation(data.User.Location.Point, true, default(Vector2));
	}
	
    #endregion
}
