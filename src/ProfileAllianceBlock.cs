/*
 * Shows the player's alliance in the castle profile. With an alliance it fills the bound name,
 * details label and crest images; without one it hides the alliance info and sets the details
 * label for that case. Values are held in EZData properties that the view binds to, so assigning a
 * property is how the UI is updated. The block listens to AllianceManager.AllianceChanged from
 * construction until Clean and refreshes on each change, as well as once when its controls are
 * created.
 */
using System;
using UnityEngine;

public class ProfileAllianceBlock : DynamicControl
{
    /// <summary>
    /// Each pair is a read-only EZData property and a plain accessor that reads and writes it. The
    /// property object stays the same for the control's lifetime, so bindings to it stay valid.
    /// </summary>
    private readonly EZData.Property<bool> _privateAllianceInfoVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> AllianceInfoVisibleProperty { get { return _privateAllianceInfoVisibleProperty; } }
    public bool AllianceInfoVisible { get { return AllianceInfoVisibleProperty.GetValue(); } set { AllianceInfoVisibleProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateNoAllianceCaptionProperty = new EZData.Property<string>();
    public EZData.Property<string> NoAllianceCaptionProperty { get { return _privateNoAllianceCaptionProperty; } }
    public string NoAllianceCaption { get { return NoAllianceCaptionProperty.GetValue(); } set { NoAllianceCaptionProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateAllianceNameProperty = new EZData.Property<string>();
    public EZData.Property<string> AllianceNameProperty { get { return _privateAllianceNameProperty; } }
    public string AllianceName { get { return AllianceNameProperty.GetValue(); } set { AllianceNameProperty.SetValue(value); } }

    private readonly EZData.Property<Texture2D> _privateAllianceFormImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> AllianceFormImageProperty { get { return _privateAllianceFormImageProperty; } }
    public Texture2D AllianceFormImage { get { return AllianceFormImageProperty.GetValue(); } set { AllianceFormImageProperty.SetValue(value); } }

    private readonly EZData.Property<Texture2D> _privateAllianceIconImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> AllianceIconImageProperty { get { return _privateAllianceIconImageProperty; } }
    public Texture2D AllianceIconImage { get { return AllianceIconImageProperty.GetValue(); } set { AllianceIconImageProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateAllianceDetailsLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> AllianceDetailsLabelProperty { get { return _privateAllianceDetailsLabelProperty; } }
    public string AllianceDetailsLabel { get { return AllianceDetailsLabelProperty.GetValue(); } set { AllianceDetailsLabelProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateDescriptionLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionLabelProperty { get { return _privateDescriptionLabelProperty; } }
    public string DescriptionLabel { get { return DescriptionLabelProperty.GetValue(); } set { DescriptionLabelProperty.SetValue(value); } }


    /// <summary>
    /// Subscribes in the constructor, before controls exist; only the removal in Clean ends this
    /// subscription.
    /// </summary>
    public ProfileAllianceBlock() : base("BuildingsPanel/Castle/ProfileAllianceBlock")
    {
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceManagerOnAllianceChanged;
    }

    private void AllianceManagerOnAllianceChanged(UpdateTypes updateTypes)
    {
        UpdateData();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceManagerOnAllianceChanged; 
    }

    /// <summary>
    /// Opens AlliancePanel, resolved through IoCSetup, and then plays the named sound.
    /// </summary>
    public void ClickAllianceDetails()
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>(), null, -1f);
        SoundManager.Instance.PlaySoundByName("alliance");
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateData();
    }

    /// <summary>
    /// Virtual so a subclass can change the wording; hasAlliance selects between the two texts.
    /// </summary>
    protected virtual string GetAllianceDetailsLabel(bool hasAlliance)
    {
        return hasAlliance ? Language.Common.Alliance : Language.Common.Alliances;
    }

    private void UpdateData()
    {
        if (CoreBase.Game.User.Alliance != null)
        {
            // For example, tag "ABC" and name "North" give "[ABC] North".
            AllianceName = AllianceName = string.Format("[{0}] {1}", CoreBase.Game.User.Alliance.Tag,
                   CoreBase.Game.User.Alliance.Name);
            AllianceInfoVisible = true;
            AllianceDetailsLabel = GetAllianceDetailsLabel(true);
            DescriptionLabel = string.Empty;
            SetAllianceTexture();
        }
        else
        {
            // Only visibility and the label change here; the name and images keep whatever they
            // held before.
            AllianceInfoVisible = false;
            AllianceDetailsLabel = GetAllianceDetailsLabel(false);
        }
    }

    private void SetAllianceTexture()
    {
        // Gerb must hold exactly four ';'-separated ids, in the order icon, form, color,
        // background; any other count leaves the images unchanged.
        var values = CoreBase.Game.User.Alliance.Gerb.Split(';');
        if (values.Length != 4) { return; }

        var iconId = values[0];
        var formId = values[1];
        var colorId = values[2];
        var backgroundId = values[3];
        // Any empty part aborts. The background id is only checked, never used, and a non-numeric
        // part makes Convert.ToInt32 throw.
        if (iconId.Length <= 0 || formId.Length <= 0 || colorId.Length <= 0 ||
            backgroundId.Length <= 0) { return; }

        // Crest dictionaries are keyed one above the stored id, so icon "0" reads key 1.
        var assetIdIcon =
            CoreBase.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(iconId) + 1].AssetId as String;
        SetImage(AllianceIconImageProperty, assetIdIcon, false);

        var colors = CoreBase.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(colorId) + 1] as CrestColor;
        // The form asset comes from the selected color's Forms. For "2;1;0;3", color key 1 is
        // read, then form key 2 within that color.
        var assetIdBackground = colors.Forms[Convert.ToInt32(formId) + 1].AssetId as String;
        SetImage(AllianceFormImageProperty, assetIdBackground, false);
    }
}
