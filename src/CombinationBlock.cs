/*
 * Drives a material combination panel, where four materials of one class become one material of
 * the next class. SetNewMaterial takes the selected material id, class and count, clears slots,
 * images and texts, and then picks a title state: info, error, not enough materials, single
 * combine or mass combine. The bound EZData properties carry texts, icons, class backgrounds and
 * button flags to the view, and slot sprites turn red where materials are missing. CombineClick
 * reads what SetNewMaterial left behind and then opens the material panel, opens the mass dialog
 * whose callback sets the count, or calls CraftCurrentMaterial, which shows the result and asks
 * Game.CraftManager to craft.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Bound model for the combination view. CreateControls must run before SetNewMaterial or
/// CombineClick, because it looks up the sprites, the result texture and the tweens that those
/// methods use.
/// </summary>
public class CombinationBlock : DynamicControl
{
    #region States
    /// <summary>
    /// Values for TitleState. SetNewMaterial chooses among all of them except TITLE_RESULT_STATE,
    /// which only CraftCurrentMaterial sets; CreateControls starts with TITLE_INFO_STATE.
    /// </summary>
    const int TITLE_INFO_STATE = 1;
    const int TITLE_COMBINE_STATE = 2;
    const int TITLE_ERROR_STATE = 3;
    const int TITLE_RESULT_STATE = 4;
    const int TITLE_MATERIAL_ERROR_STATE = 5;
    const int TITLE_MASS_COMBINE_STATE = 6;
    #endregion

    #region Protected

    /// <summary>
    /// Class the combination yields: the input class plus one in enum order. SetNewMaterial sets it
    /// for any class other than Null and Legendary.
    /// </summary>
    protected MaterialClassType _resultMaterialClassType;
    /// <summary>
    /// Number of output materials. It is count / 4 from SetNewMaterial, or the amount chosen in the
    /// mass dialog through CombineCountChangeHandler, and it is passed to CraftMaterial. It is not
    /// updated when fewer than four are held, so CombineClick checks _currentMaterialCount first.
    /// </summary>
    protected int _resultMaterialCount;
    /// <summary>
    /// Amount of the selected material that is held, as passed to SetNewMaterial. CombineClick
    /// sends the player to the material panel when it is below four.
    /// </summary>
    private int _currentMaterialCount;
    /// <summary>
    /// Id of the material being combined. The output keeps the same id; only its class changes.
    /// </summary>
    protected int _resultMaterialId;
    /// <summary>
    /// Key of the material on show: the id followed by the class name, so 12 with Magic gives
    /// "12Magic". Empty means nothing is loaded. CraftCurrentMaterial empties it so that the same
    /// material can be loaded again.
    /// </summary>
    protected string currentMaterial;
    /// <summary>
    /// Frames of the four input slots. Their color marks whether the player has a material for that
    /// slot.
    /// </summary>
    protected UISprite _oneSprite;
    protected UISprite _twoSprite;
    protected UISprite _thereSprite;
    protected UISprite _fourSprite;
    /// <summary>
    /// Tweens found under the icons object. SetNewMaterial starts them when four or more materials
    /// are held, and CraftCurrentMaterial stops them.
    /// </summary>
    private TweenAlpha _tweenAlpha;
    private TweenScale _tweenScale;
    /// <summary>
    /// Result slot texture. CraftCurrentMaterial puts its scale back to 1 after the tweens stop.
    /// </summary>
    protected UITexture _resultTexture;
    /// <summary>
    /// Source of the class color tags, resolved in CreateControls. Every color getter except
    /// GetMainTextColor goes through it.
    /// </summary>
    protected IColorsHelper colorsHelper;
    #endregion

    /// <summary>
    /// Hands the base class the path string for this control.
    /// </summary>
    public CombinationBlock() : base("BuildingsPanel/Blacksmith/Combination/Combination") { }

    #region Binding properties
    
    /// <summary>
    /// Each binding below pairs a private EZData property, which the view binds to, with a plain
    /// wrapper that reads or writes its value.
    /// </summary>
    private readonly EZData.Property<string> _privateCombineButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CombineButtonTextProperty
    {
        get { return _privateCombineButtonTextProperty; }
    }
    public string CombineButtonText
    {
        get { return CombineButtonTextProperty.GetValue(); }
        set { CombineButtonTextProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateGetMaterialButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> GetMaterialButtonTextProperty
    {
        get { return _privateGetMaterialButtonTextProperty; }
    }
    public string GetMaterialButtonText
    {
        get { return GetMaterialButtonTextProperty.GetValue(); }
        set { GetMaterialButtonTextProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Holds one of the TITLE_* constants.
    /// </summary>
    private readonly EZData.Property<int> _privateTitleStateProperty = new EZData.Property<int>();
    public EZData.Property<int> TitleStateProperty
    {
        get { return _privateTitleStateProperty; }
    }
    public int TitleState
    {
        get { return TitleStateProperty.GetValue(); }
        set { TitleStateProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateInfoTextProperty = new EZData.Property<string>();
    public EZData.Property<string> InfoTextProperty
    {
        get { return _privateInfoTextProperty; }
    }
    public string InfoText
    {
        get { return InfoTextProperty.GetValue(); }
        set { InfoTextProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateErrorTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ErrorTextProperty
    {
        get { return _privateErrorTextProperty; }
    }
    public string ErrorText
    {
        get { return ErrorTextProperty.GetValue(); }
        set { ErrorTextProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateInputMaterialNameProperty = new EZData.Property<string>();
    public EZData.Property<string> InputMaterialNameProperty
    {
        get { return _privateInputMaterialNameProperty; }
    }
    public string InputMaterialName
    {
        get { return InputMaterialNameProperty.GetValue(); }
        set { InputMaterialNameProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateOutputMaterialNameProperty = new EZData.Property<string>();
    public EZData.Property<string> OutputMaterialNameProperty
    {
        get { return _privateOutputMaterialNameProperty; }
    }
    public string OutputMaterialName
    {
        get { return OutputMaterialNameProperty.GetValue(); }
        set { OutputMaterialNameProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateInputMaterialCountTextProperty = new EZData.Property<string>();
    public EZData.Property<string> InputMaterialCountTextProperty
    {
        get { return _privateInputMaterialCountTextProperty; }
    }
    public string InputMaterialCountText
    {
        get { return InputMaterialCountTextProperty.GetValue(); }
        set { InputMaterialCountTextProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateOutputMaterialCountTextProperty = new EZData.Property<string>();
    public EZData.Property<string> OutputMaterialCountTextProperty
    {
        get { return _privateOutputMaterialCountTextProperty; }
    }
    public string OutputMaterialCountText
    {
        get { return OutputMaterialCountTextProperty.GetValue(); }
        set { OutputMaterialCountTextProperty.SetValue(value); }
    }
    
    /// <summary>
    /// CreateControls starts this at true and CombineEnabled at false. SetNewMaterial sets
    /// CombineEnabled on every path it takes, but sets GetMaterialEnabled only on the Null path.
    /// </summary>
    private readonly EZData.Property<bool> _privateGetMaterialEnabledProperty = new EZData.Property<bool>();
    public EZData.Property<bool> GetMaterialEnabledProperty
    {
        get { return _privateGetMaterialEnabledProperty; }
    }
    public bool GetMaterialEnabled
    {
        get { return GetMaterialEnabledProperty.GetValue(); }
        set { GetMaterialEnabledProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<bool> _privateCombineEnabledProperty = new EZData.Property<bool>();
    public EZData.Property<bool> CombineEnabledProperty
    {
        get { return _privateCombineEnabledProperty; }
    }
    public bool CombineEnabled
    {
        get { return CombineEnabledProperty.GetValue(); }
        set { CombineEnabledProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateResultMaterialNameProperty = new EZData.Property<string>();
    public EZData.Property<string> ResultMaterialNameProperty
    {
        get { return _privateResultMaterialNameProperty; }
    }
    public string ResultMaterialName
    {
        get { return ResultMaterialNameProperty.GetValue(); }
        set { ResultMaterialNameProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateResultTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ResultTextProperty
    {
        get { return _privateResultTextProperty; }
    }
    public string ResultText
    {
        get { return ResultTextProperty.GetValue(); }
        set { ResultTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Icon textures: the result slot here, the single input and output icons of a one-output
    /// combine, and below them the four input slots.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateResultMaterialImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ResultMaterialImageProperty
    {
        get { return _privateResultMaterialImageProperty; }
    }
    public Texture2D ResultMaterialImage
    {
        get { return ResultMaterialImageProperty.GetValue(); }
        set { ResultMaterialImageProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateInputMaterialImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> InputMaterialImageProperty
    {
        get { return _privateInputMaterialImageProperty; }
    }
    public Texture2D InputMaterialImage
    {
        get { return InputMaterialImageProperty.GetValue(); }
        set { InputMaterialImageProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateOutputMaterialImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> OutputMaterialImageProperty
    {
        get { return _privateOutputMaterialImageProperty; }
    }
    public Texture2D OutputMaterialImage
    {
        get { return OutputMaterialImageProperty.GetValue(); }
        set { OutputMaterialImageProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateMassCombineTextProperty = new EZData.Property<string>();
    public EZData.Property<string> MassCombineTextProperty
    {
        get { return _privateMassCombineTextProperty; }
    }
    public string MassCombineText
    {
        get { return MassCombineTextProperty.GetValue(); }
        set { MassCombineTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateFirstMaterialImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> FirstMaterialImageProperty
    {
        get { return _privateFirstMaterialImageProperty; }
    }
    public Texture2D FirstMaterialImage
    {
        get { return FirstMaterialImageProperty.GetValue(); }
        set { FirstMaterialImageProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateSecondMaterialImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> SecondMaterialImageProperty
    {
        get { return _privateSecondMaterialImageProperty; }
    }
    public Texture2D SecondMaterialImage
    {
        get { return SecondMaterialImageProperty.GetValue(); }
        set { SecondMaterialImageProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateThirdMaterialImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ThirdMaterialImageProperty
    {
        get { return _privateThirdMaterialImageProperty; }
    }
    public Texture2D ThirdMaterialImage
    {
        get { return ThirdMaterialImageProperty.GetValue(); }
        set { ThirdMaterialImageProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateFourthMaterialImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> FourthMaterialImageProperty
    {
        get { return _privateFourthMaterialImageProperty; }
    }
    public Texture2D FourthMaterialImage
    {
        get { return FourthMaterialImageProperty.GetValue(); }
        set { FourthMaterialImageProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Class background textures, loaded from material_background plus the class number. Each sits
    /// with its matching icon.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateInputMaterialClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> InputMaterialClassProperty
    {
        get { return _privateInputMaterialClassProperty; }
    }
    public Texture2D InputMaterialClass
    {
        get { return InputMaterialClassProperty.GetValue(); }
        set { InputMaterialClassProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateOutputMaterialClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> OutputMaterialClassProperty
    {
        get { return _privateOutputMaterialClassProperty; }
    }
    public Texture2D OutputMaterialClass
    {
        get { return OutputMaterialClassProperty.GetValue(); }
        set { OutputMaterialClassProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateFirstMaterialClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> FirstMaterialClassProperty
    {
        get { return _privateFirstMaterialClassProperty; }
    }
    public Texture2D FirstMaterialClass
    {
        get { return FirstMaterialClassProperty.GetValue(); }
        set { FirstMaterialClassProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateSecondMaterialClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> SecondMaterialClassProperty
    {
        get { return _privateSecondMaterialClassProperty; }
    }
    public Texture2D SecondMaterialClass
    {
        get { return SecondMaterialClassProperty.GetValue(); }
        set { SecondMaterialClassProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateThirdMaterialClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ThirdMaterialClassProperty
    {
        get { return _privateThirdMaterialClassProperty; }
    }
    public Texture2D ThirdMaterialClass
    {
        get { return ThirdMaterialClassProperty.GetValue(); }
        set { ThirdMaterialClassProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateFourthMaterialClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> FourthMaterialClassProperty
    {
        get { return _privateFourthMaterialClassProperty; }
    }
    public Texture2D FourthMaterialClass
    {
        get { return FourthMaterialClassProperty.GetValue(); }
        set { FourthMaterialClassProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<Texture2D> _privateResultMaterialClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ResultMaterialClassProperty
    {
        get { return _privateResultMaterialClassProperty; }
    }
    public Texture2D ResultMaterialClass
    {
        get { return ResultMaterialClassProperty.GetValue(); }
        set { ResultMaterialClassProperty.SetValue(value); }
    }

    /// <summary>
    /// True until the player closes the info once. That choice is kept in PlayerPrefs under
    /// isfirstcombine.
    /// </summary>
    private readonly EZData.Property<bool> _privateInfoVisibilityProperty = new EZData.Property<bool>();

    public EZData.Property<bool> InfoVisibilityProperty
    {
        get { return _privateInfoVisibilityProperty; }
    }

    public bool InfoVisibility
    {
        get { return InfoVisibilityProperty.GetValue(); }
        set { InfoVisibilityProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Sets the starting state: get material on, combine off, info title. It then looks up the view
    /// objects that later methods rely on.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        // An empty key means no material is loaded, so the first SetNewMaterial call is never
        // skipped as a duplicate.
        currentMaterial = String.Empty;
        colorsHelper = IoCSetup.Resolve<IColorsHelper>();
        GetMaterialEnabled = true;
        CombineEnabled = false;
        CombineButtonText = Language.Common.Combine;
        GetMaterialButtonText = Language.Common.GetMaterial;
        InfoText = Language.Forge_Dialog.CombineMaterialsToImproveTheirQuality;
        TitleState = TITLE_INFO_STATE;
        // InitGameObjects and the two tween lookups below read Instance, so they come after the
        // base setup.
        InitGameObjects();
        _tweenAlpha = GetIconsGameObject().GetComponentInChildren<TweenAlpha>();
        _tweenScale = GetIconsGameObject().GetComponentInChildren<TweenScale>();
        // PlayerPrefs.GetFloat returns 0 for a missing key, so the info stays visible until
        // CloseInfo stores 1.
        int isfirstcombine = (int)PlayerPrefs.GetFloat("isfirstcombine");
        InfoVisibility = isfirstcombine == 0;

    }

    /// <summary>
    /// Virtual so that a subclass with another layout can return its own icon root. CreateControls
    /// takes both tweens from its children.
    /// </summary>
    protected virtual GameObject GetIconsGameObject()
    {
        return Instance.transform.Find("Icons").gameObject;
    }

    /// <summary>
    /// Finds the four slot sprites and the result texture by fixed child paths. If a child is
    /// missing, Find returns null and this method throws.
    /// </summary>
    protected virtual void InitGameObjects()
    {
        _oneSprite = Instance.transform.Find("Textures/One").GetComponentInChildren<UISprite>();
        _twoSprite = Instance.transform.Find("Textures/Two").GetComponentInChildren<UISprite>();
        _thereSprite = Instance.transform.Find("Textures/There").GetComponentInChildren<UISprite>();
        _fourSprite = Instance.transform.Find("Textures/Four").GetComponentInChildren<UISprite>();
        _resultTexture = Instance.transform.Find("Icons/ResultMaterialImage").GetComponentInChildren<UITexture>();
    }

    #region Actions
    public void GetMaterialClick()
    {
        // Opens the material info panel without passing any data.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MaterialInfoPanel>(), null);
    }

    /// <summary>
    /// Hides the first-time info and stores 1, so CreateControls keeps it hidden on later runs.
    /// </summary>
    public void CloseInfo()
    {
        InfoVisibility = false;
        PlayerPrefs.SetFloat("isfirstcombine", 1);
    }
    #endregion

    #region Animations
    /// <summary>
    /// White marks a slot the player can fill; red marks a slot with no material left for it.
    /// SetNewMaterial turns all four white before it marks any red.
    /// </summary>
    protected virtual void SetSlot1AvailableStatus(bool available)
    {
        _oneSprite.color = available ? new Color(1f, 1f, 1f) : new Color(1f, 0f, 0f);
    }

    protected virtual void SetSlot2AvailableStatus(bool available)
    {
        _twoSprite.color = available ? new Color(1f, 1f, 1f) : new Color(1f, 0f, 0f);
    }

    protected virtual void SetSlot3AvailableStatus(bool available)
    {
        _thereSprite.color = available ? new Color(1f, 1f, 1f) : new Color(1f, 0f, 0f);
    }

    protected virtual void SetSlot4AvailableStatus(bool available)
    {
        _fourSprite.color = available ? new Color(1f, 1f, 1f) : new Color(1f, 0f, 0f);
    }

    /// <summary>
    /// Same white or red marking for the result slot. CraftCurrentMaterial calls this with true.
    /// </summary>
    protected virtual void SetResultSlotAvailableStatus(bool available)
    {
        _resultTexture.color = available ? new Color(1f, 1f, 1f) : new Color(1f, 0f, 0f);
    }
    #endregion


    /// <summary>
    /// Loads a material into the panel. Unless the call repeats the material already shown, it
    /// clears slots, images and texts, enables combine, and then branches on class and count.
    /// Examples: a count of 2 fills two slots and turns slots 3 and 4 red; 6 gives one output and
    /// the single combine view; 11 gives two outputs, leaves three over, and shows the mass combine
    /// text.
    /// </summary>
    public virtual void SetNewMaterial(int materialId, MaterialClassType classtype, int count)
    {
        // Check for duplication
        if (currentMaterial == (materialId + classtype.ToString()))
        {
            // A repeat with the same id and class returns here, so the count from that call is not
            // stored either.
            return;
        }

        // Define id of new material
        currentMaterial = (materialId + classtype.ToString());
        // Stored before any branch, so CombineClick sees the held count even on the error paths.
        _currentMaterialCount = count;

        // Common state
        SetSlot1AvailableStatus(true);
        SetSlot2AvailableStatus(true);
        SetSlot3AvailableStatus(true);
        SetSlot4AvailableStatus(true);

        // After CleanTextures, the calls below null every icon and class background, and the texts
        // are emptied.
        CleanTextures();

        SetImage(ResultMaterialImageProperty, null);
        SetImage(FirstMaterialImageProperty, null);
        SetImage(SecondMaterialImageProperty, null);
        SetImage(ThirdMaterialImageProperty, null);
        SetImage(FourthMaterialImageProperty, null);

        SetImage(FirstMaterialClassProperty, null);
        SetImage(SecondMaterialClassProperty, null);
        SetImage(ThirdMaterialClassProperty, null);
        SetImage(FourthMaterialClassProperty, null);
        SetImage(ResultMaterialClassProperty, null);
        FirstMaterialClass = null;
        SecondMaterialClass = null;
        ThirdMaterialClass = null;
        FourthMaterialClass = null;
        ResultMaterialClass = null;
        InputMaterialClass = null;
        OutputMaterialClass = null;
        ResultMaterialName = String.Empty;
        ResultText = String.Empty;

        // Enabled here and turned off again on the Legendary and Null paths. The
        // short-of-materials path leaves it on; CombineClick then opens the material panel instead
        // of crafting.
        CombineEnabled = true;

        // Legendary gets no upgrade, so the panel only shows an error and disables combine. The
        // result fields keep the values of the previous material.
        if (classtype == MaterialClassType.Legendary)
        {
            TitleState = TITLE_ERROR_STATE;
            ErrorText = Language.Forge_Dialog.ImpossibleToUpgradeEpicMaterial;
            CombineEnabled = false;
            return;
        }

        // State
        if (classtype == MaterialClassType.Null)
        {
            // A Null class means nothing is selected, so the panel returns to the info title.
            TitleState = TITLE_INFO_STATE;
            CombineEnabled = false;
            GetMaterialEnabled = true;
        }
        else
        {
            _resultMaterialId = materialId;
            // Next class by numeric enum order.
            _resultMaterialClassType = (MaterialClassType)((int)classtype + 1);
            // Fewer than four cannot make even one output.
            if (count < 4)
            {
                TitleState = TITLE_MATERIAL_ERROR_STATE;
                ErrorText = Language.Forge_Dialog.NotEnoughMaterialsBuySome;
                // Fills one slot per held material and marks the rest red. A count of 0 or less
                // matches no case, so all four slots stay empty and white.
                switch (count)
                {

                    case 1:
                        SetImage(FirstMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                        SetImageFromResource(FirstMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                        SetSlot2AvailableStatus(false);
                        SetSlot3AvailableStatus(false);
                        SetSlot4AvailableStatus(false);
                        break;
                    case 2:
                        SetImage(FirstMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                        SetImage(SecondMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                        SetImageFromResource(FirstMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                        SetImageFromResource(SecondMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                        SetSlot3AvailableStatus(false);
                        SetSlot4AvailableStatus(false);
                        break;
                    case 3:
                        SetImage(FirstMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                        SetImage(SecondMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                        SetImage(ThirdMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                        SetImageFromResource(FirstMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                        SetImageFromResource(SecondMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                        SetImageFromResource(ThirdMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                        SetSlot4AvailableStatus(false);
                        break;
                }


                // The result slot still previews the output: the same icon over the next class
                // background.
                SetImage(ResultMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                SetImageFromResource(ResultMaterialClassProperty, "materialClassBackground/material_background" + (int)_resultMaterialClassType);
            }
            else
            {
                // Integer division drops the remainder: 4 to 7 give 1, and 8 to 11 give 2.
                _resultMaterialCount = count / 4;
                if (_resultMaterialCount == 1)
                {
                    TitleState = TITLE_COMBINE_STATE;
                    // Always "x4" here, because this branch has exactly one output.
                    InputMaterialCountText = "x" + (_resultMaterialCount * 4);

                    SetImage(InputMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                    SetImage(OutputMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);

                    OutputMaterialCountText = "x" + _resultMaterialCount;

                    // Needs _resultMaterialId and _resultMaterialClassType, which were set above.
                    SetTitlesResult(classtype, materialId);

                    SetImageFromResource(InputMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                    SetImageFromResource(OutputMaterialClassProperty, "materialClassBackground/material_background" + (int)_resultMaterialClassType);
                }
                else
                {
                    TitleState = TITLE_MASS_COMBINE_STATE;
                    // string.Format throws on a null format, hence the empty fallback. The
                    // arguments are the material name, the target class name wrapped in its color
                    // tag and closed with [-], and the output count with comma separators.
                    MassCombineText = string.Format(Language.Forge_Dialog.BulkCombiningWillGiveYou ?? string.Empty, (string)Language.Materials.Name[materialId], string.Format("{0}{1}[-]", GetTitleResultColor(_resultMaterialClassType), (string)Language.Forge_Dialog.Material_Types[(int)_resultMaterialClassType]), Helper.FormatNumberWithSeparator(_resultMaterialCount, ",", false));
                }

                // Resets both tweens, sets their alpha and scale, and enables them, so the
                // animation runs whenever four or more materials are loaded.
                _tweenAlpha.Reset(0f);
                _tweenScale.Reset(0f);
                _tweenAlpha.alpha = 0.8f;
                _tweenScale.scale = new Vector3(1f,1f,1f);
                _tweenAlpha.enabled = true;
                _tweenScale.enabled = true;

                // Both combine branches fill all four slots and the result slot. The single
                // combine branch has already set the input and output icons above.
                SetImage(FirstMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                SetImage(SecondMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                SetImage(ThirdMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                SetImage(FourthMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);
                SetImage(ResultMaterialImageProperty, Game.Dictionary.Materials[materialId].Icon);

                SetImageFromResource(FirstMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                SetImageFromResource(SecondMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                SetImageFromResource(ThirdMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                SetImageFromResource(FourthMaterialClassProperty, "materialClassBackground/material_background" + (int)classtype);
                SetImageFromResource(ResultMaterialClassProperty, "materialClassBackground/material_background" + (int)_resultMaterialClassType);

                // Already true from earlier; set again so that this branch ends with combine on.
                CombineEnabled = true;
            }


        }
    }

    /// <summary>
    /// Fixed NGUI color tag for material names. The [-] that follows each name ends it.
    /// </summary>
    protected virtual string GetMainTextColor()
    {
        return "[FFF5BB]";
    }

    /// <summary>
    /// Overridable hooks for the two lowest classes. The other classes read colorsHelper directly.
    /// </summary>
    protected virtual string GetSimpleColor()
    {
        return colorsHelper.GetSimpleColor();
    }
    protected virtual string GetUsualColor()
    {
        return colorsHelper.GetUsualColor();
    }

    /// <summary>
    /// The input name uses the given class and id. The output name uses the stored next class and
    /// result id, so SetNewMaterial must set those first.
    /// </summary>
    protected virtual void SetTitlesResult(MaterialClassType classtype, int materialId)
    {
        SetTitleResultText(InputMaterialNameProperty, classtype, materialId);
        SetTitleResultText(OutputMaterialNameProperty, _resultMaterialClassType, _resultMaterialId);
    }

    /// <summary>
    /// Builds colored markup: the name in the main color, then the class name in parentheses in the
    /// class color, each part closed with [-].
    /// </summary>
    protected virtual void SetTitleResultText(EZData.Property<string> stringProperty, MaterialClassType type, int materialId)
    {
        stringProperty.SetValue
        (
            GetMainTextColor() + (string)Language.Materials.Name[materialId] + "[-] "
            + GetTitleResultColor(type) + "(" + (string)Language.Forge_Dialog.Material_Types[(int)type] + ")[-]"
        );
    }

    /// <summary>
    /// Builds the result text for the output class: the name in the main color, then the class name
    /// in that class's color. A class outside these six leaves ResultText unchanged.
    /// </summary>
    protected virtual void SetCraftedMaterialResultText()
    {
        switch (_resultMaterialClassType)
        {
            case MaterialClassType.Legendary:
                ResultText = GetMainTextColor() + (string)Language.Materials.Name[_resultMaterialId] + "[-] " + colorsHelper.GetLegendaryColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_resultMaterialClassType] + ")[efba00]";
                break;
            case MaterialClassType.Epic:
                ResultText = GetMainTextColor() + (string)Language.Materials.Name[_resultMaterialId] + "[-] " + colorsHelper.GetEpicColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_resultMaterialClassType] + ")[84268f]";
                break;
            case MaterialClassType.Magic:
                ResultText = GetMainTextColor() + (string)Language.Materials.Name[_resultMaterialId] + "[-] " + colorsHelper.GetMagicColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_resultMaterialClassType] + ")[1860aa]";
                break;
            case MaterialClassType.Unusual:
                ResultText = GetMainTextColor() + (string)Language.Materials.Name[_resultMaterialId] + "[-] " + colorsHelper.GetUnusualColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_resultMaterialClassType] + ")[46870d]";
                break;
            case MaterialClassType.Usual:
                ResultText = GetMainTextColor() + (string)Language.Materials.Name[_resultMaterialId] + "[-] " + GetUsualColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_resultMaterialClassType] + ")[ffffff]";
                break;
            case MaterialClassType.Simple:
                ResultText = GetMainTextColor() + (string)Language.Materials.Name[_resultMaterialId] + "[-] " + GetSimpleColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_resultMaterialClassType] + ")[7d7d7d]";
                break;
        }
    }

    /// <summary>
    /// Maps a class to its color tag. Simple, Null and any unlisted class fall through to the
    /// simple color.
    /// </summary>
    public virtual string GetTitleResultColor(MaterialClassType type)
    {
        switch (type)
        {
            case MaterialClassType.Legendary: return colorsHelper.GetLegendaryColor();
            case MaterialClassType.Epic: return colorsHelper.GetEpicColor();
            case MaterialClassType.Magic: return colorsHelper.GetMagicColor();
            case MaterialClassType.Unusual: return colorsHelper.GetUnusualColor();
            case MaterialClassType.Usual: return GetUsualColor();
            default: return GetSimpleColor();
        }

    }

    /// <summary>
    /// Shows the result and starts the craft. Emptying currentMaterial first lets the next
    /// SetNewMaterial call reload even the same material. The view is fully updated before
    /// Game.CraftManager.CraftMaterial receives the id, the next class and the count.
    /// </summary>
    public virtual void CraftCurrentMaterial()
    {
        currentMaterial = String.Empty;
        CombineEnabled = false;
        TitleState = TITLE_RESULT_STATE;

        ResultMaterialName = (string)Language.Materials.Name[_resultMaterialId];

        CleanTextures();

        SetCraftedMaterialResultText();

        Update();

        // Stops the tweens and sets the result slot back to white at full scale, so it stays
        // visible after the animation.
        _tweenAlpha.enabled = false;
        _tweenScale.enabled = false;
        SetResultSlotAvailableStatus(true);
        if (_resultTexture != null)
        {
            _resultTexture.gameObject.transform.localScale = new Vector3(1f,1f,1f);
        }

        // Clears the input slots' backgrounds and icons, leaving only the result on show.
        FirstMaterialClass = null;
        SecondMaterialClass = null;
        ThirdMaterialClass = null;
        FourthMaterialClass = null;

        SetImage(FirstMaterialImageProperty, null);
        SetImage(SecondMaterialImageProperty, null);
        SetImage(ThirdMaterialImageProperty, null);
        SetImage(FourthMaterialImageProperty, null);
        // The result icon sits over the next class background that SetNewMaterial set, which is
        // left in place.
        SetImage(ResultMaterialImageProperty, Game.Dictionary.Materials[_resultMaterialId].Icon);

        // The count here comes from count / 4, or from the mass dialog when that path was taken.
        Game.CraftManager.CraftMaterial(_resultMaterialId, _resultMaterialClassType, _resultMaterialCount);
    }

    /// <summary>
    /// Has three outcomes. Under four held materials, it opens the material panel. With more than
    /// one output, it opens the mass dialog, which later calls back with a count. With exactly one
    /// output, it crafts at once. For example: 3 held opens the panel, 9 held gives 2 outputs and
    /// opens the dialog, and 5 held crafts one.
    /// </summary>
    public void CombineClick()
    {
        if(_currentMaterialCount < 4)
        {
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MaterialInfoPanel>(), null);
        }
        else if(_resultMaterialCount > 1)
        {
            // Closing the info here, as after a direct craft, keeps it hidden from then on.
            CloseInfo();
            SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
            PanelData data = new PanelData();
            data.Set("materialId", _resultMaterialId);
            // Passes the target class, not the input class.
            data.Set("classType", _resultMaterialClassType);
            // The dialog reports the chosen count through this handler, which then crafts.
            data.Set("callback", new ParameterHandler<int>(CombineCountChangeHandler));

            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MassMaterailCombinationDialog>(), data);
        }
        else
        {
            CraftCurrentMaterial();
            CloseInfo();
        }
    }

    private void CombineCountChangeHandler(int count)
    {
        // Replaces the count from count / 4 with the dialog's choice before crafting.
        _resultMaterialCount = count;

        CraftCurrentMaterial();
    }
}
