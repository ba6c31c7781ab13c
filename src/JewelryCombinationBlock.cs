/*
 * Drives a panel that fuses four jewels of one type and class into one jewel of the next class.
 * UpdateJewels is the entry point: it resets state, lights tiles, checks the Jewelry building's
 * maximum-quality bonus and, with four or more jewels, fills the price and time texts and enables
 * both buttons. Combine and Donate send the craft request and subscribe to JewelAdded;
 * OnJewelAdded shows the result, animates it and unsubscribes. Craft queue changes add or remove a
 * single progress layer on the parent, and building and resource changes refresh the time and
 * price texts. Clean drops the manager subscriptions.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;
using Object = UnityEngine.Object;
using Braredex.Vikings.Server.API.Dictionary;

public class JewelryCombinationBlock : DynamicControl
{
    /// <summary>
    /// Progress layer for a queued craft; it is null when none is shown, and AddProgress never
    /// creates a second one.
    /// </summary>
    private JewelryCombinationLayer _progress;
    /// <summary>
    /// CreateControls fills this with four tiles from left to right; tile i is enabled when i is
    /// below the count given to UpdateTilesEnabling.
    /// </summary>
    protected readonly List<JewelryCombinationTile> _tiles = new List<JewelryCombinationTile>();
    protected UIButton _combineButton;
    protected UIButton _donateButton;
    protected UISprite _classSprite;
    protected UITexture _resultTexture;
    protected TweenAlpha _jewelTweenAlpha;
    protected TweenScale _jewelTweenScale;
    protected int _currentCount;
    /// <summary>
    /// Class of the source jewels; almost every price, icon and label lookup uses _currentClassType
    /// + 1, the class being produced.
    /// </summary>
    protected MaterialClassType _currentClassType;
    /// <summary>
    /// Index into Dictionary.Jewels for the jewel type being fused.
    /// </summary>
    private int _currentType;

    public event Parameter2Handler<int, MaterialClassType> NotEnoughtJewelsEvent;
    public event Parameter2Handler<int, MaterialClassType> MaxJewelClassEvent;
    /// <summary>
    /// Receives the jewel type, the source class and the target class.
    /// </summary>
    public event Parameter3Handler<int, MaterialClassType, MaterialClassType> ReadyToCompineEvent;
    public event Parameter2Handler<int, MaterialClassType> BuildingLevelErrorEvent;
    public event Parameter2Handler<int, MaterialClassType> ResultEvent;
    
    public JewelryCombinationBlock() : base("BuildingsPanel/Jewelry/Combination/Combination")
    { }

    /// <summary>
    /// Hook called when one to three jewels are present; the base version does nothing.
    /// </summary>
    protected virtual void SetDisableCombineText(DictionaryInfo.Jewel jewel, MaterialClassType classtype)
    { }

    protected virtual void ResetTexts()
    { }

    /// <summary>
    /// Tile order in _tiles decides which tiles a given count enables.
    /// </summary>
    protected void AddCombinationTile(Vector3 position)
    {
        var tile = new JewelryCombinationTile(position);
        AddChild(tile);
        _tiles.Add(tile);
    }

    /// <summary>
    /// Removing JewelAdded here covers a craft request whose result never arrived; removing a
    /// handler that is not subscribed has no effect on a C# event.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CraftManager.JewelAdded -= OnJewelAdded;
        CoreBase.Game.CraftManager.JewelCraftChanged -= OnJewelCraftChanged;
        CoreBase.Game.CityManager.ResourcesChanged -= OnResourcesChanged;
        CoreBase.Game.BuildingManager.Changed -= BuildingChangedHadnler;

        Helper.StopWait("scale");
    }

    /// <summary>
    /// Each private EZData property backs a pair of public members: the property object for binding
    /// and a plain value accessor.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    public Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

    private readonly EZData.Property<Texture2D> _privateClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ClassProperty { get { return _privateClassProperty; } }
    public Texture2D Class { get { return ClassProperty.GetValue(); } set { ClassProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateCombineResourceTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CombineResourceTextProperty { get { return _privateCombineResourceTextProperty; } }
    public string CombineResourceText { get { return CombineResourceTextProperty.GetValue(); } set { CombineResourceTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateCombineTimeTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CombineTimeTextProperty { get { return _privateCombineTimeTextProperty; } }
    public string CombineTimeText { get { return CombineTimeTextProperty.GetValue(); } set { CombineTimeTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateDonateTextProperty = new EZData.Property<string>();
    public EZData.Property<string> DonateTextProperty { get { return _privateDonateTextProperty; } }
    public string DonateText { get { return DonateTextProperty.GetValue(); } set { DonateTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateDonateTimeTextProperty = new EZData.Property<string>();
    public EZData.Property<string> DonateTimeTextProperty { get { return _privateDonateTimeTextProperty; } }
    public string DonateTimeText { get { return DonateTimeTextProperty.GetValue(); } set { DonateTimeTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateResultNameProperty = new EZData.Property<string>();
    public EZData.Property<string> ResultNameProperty { get { return _privateResultNameProperty; } }
    public string ResultName { get { return ResultNameProperty.GetValue(); } set { ResultNameProperty.SetValue(value); } }

    private readonly EZData.Property<bool> _privateResultVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ResultVisibleProperty { get { return _privateResultVisibleProperty; } }
    public bool ResultVisible { get { return ResultVisibleProperty.GetValue(); } set { ResultVisibleProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateResultClassNameProperty = new EZData.Property<string>();
    public EZData.Property<string> ResultClassNameProperty { get { return _privateResultClassNameProperty; } }
    public string ResultClassName { get { return ResultClassNameProperty.GetValue(); } set { ResultClassNameProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateClassSpriteProperty = new EZData.Property<string>();
    public EZData.Property<string> ClassSpriteProperty { get { return _privateClassSpriteProperty; } }
    public string ClassSprite { get { return ClassSpriteProperty.GetValue(); } set { ClassSpriteProperty.SetValue(value); } }

    /// <summary>
    /// Compares the target class's jewel-resource price with the stock. When the stock is short it
    /// opens the buy panel for that class level; otherwise it sends the fusion request paid in
    /// resources.
    /// </summary>
    public void CombineClick()
    {
        var jewel = CoreBase.Game.Dictionary.Jewels[_currentType];
        long resourceCount = DataHelper.GetResourceCount(Braredex.Vikings.Server.API.Dictionary.ResourceType.Jewel);
        var resPrice = jewel.JewelLevels[(int)(_currentClassType + 1)].ResourcePrice.Value;
        if (resPrice > resourceCount)
        {
            PanelManager.OpenResourceBuyPanel(CoreBase.Game.User.CurrentCityId, jewel.GetObtainsByLevel((int)(_currentClassType + 1)), 1);
        }
        else
        {
            // The handler is attached before the request is sent, so it is in place when the
            // crafted jewel is reported.
            CoreBase.Game.CraftManager.JewelAdded += OnJewelAdded;
            CoreBase.Game.CraftManager.CombineJewel(_currentType, Braredex.Vikings.Server.API.Dictionary.ObtainType.CombineForResources, _currentClassType + 1);
        }
    }

    /// <summary>
    /// Sends nothing; it only opens the buy panel when the combine button is enabled and resources
    /// are short.
    /// </summary>
    public void SilverClick()
    {
        if (!this._combineButton.isEnabled)
            return;

        var jewel = CoreBase.Game.Dictionary.Jewels[_currentType];
        var resourceCount = DataHelper.GetResourceCount(Braredex.Vikings.Server.API.Dictionary.ResourceType.Jewel);
        var resPrice = jewel.JewelLevels[(int)(_currentClassType + 1)].ResourcePrice.Value;
        if (resPrice > resourceCount)
            PanelManager.OpenResourceBuyPanel(CoreBase.Game.User.CurrentCityId, jewel.GetObtainsByLevel((int)(_currentClassType + 1)), 1);
    }

    /// <summary>
    /// Sends nothing; it only opens the not-enough-money dialog when the donate button is enabled
    /// and gold is short.
    /// </summary>
    public void GoldClick()
    {
        if (!this._donateButton.isEnabled)
            return;

        var jewel = CoreBase.Game.Dictionary.Jewels[_currentType];
        var currentGold = CoreBase.Game.User.Money;
        var requiredGold = jewel.JewelLevels[(int)(_currentClassType + 1)].MoneyPrice.Value;
        if (requiredGold > currentGold)
            PanelManager.OpenNotEnoughtMoneyDialog();
    }

    /// <summary>
    /// Gold path of the fusion. The sound plays as soon as the request is sent, not when the result
    /// arrives.
    /// </summary>
    public void DonateClick()
    {
        var jewel = CoreBase.Game.Dictionary.Jewels[_currentType];
        var money = CoreBase.Game.User.Money;
        var requiredGold = jewel.JewelLevels[(int)(_currentClassType + 1)].MoneyPrice.Value;

        if (requiredGold > money)
        {
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }

        CoreBase.Game.CraftManager.JewelAdded += OnJewelAdded;
        CoreBase.Game.CraftManager.CombineJewel(_currentType, Braredex.Vikings.Server.API.Dictionary.ObtainType.DonateForMoney, _currentClassType + 1);
        SoundManager.Instance.PlaySoundByName("gem_combine_finish", "gem_combine_finish");
    }

    /// <summary>
    /// Ignored until a result preview is visible; the dialog gets the target class and the jewel
    /// definition.
    /// </summary>
    public void InfoClick()
    {
        if (!ResultVisible) return;
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        var data = new PanelData();
        data.Set("state", JewelryInformationDialog.JewelryInformationState.Information);
        data.Set("class", _currentClassType + 1);
        data.Set("jewel", CoreBase.Game.Dictionary.Jewels[_currentType]);
        PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data);
    }

    /// <summary>
    /// Example: five Usual jewels light all four tiles, since every index 0–3 is below 5, raise
    /// ReadyToCompineEvent(type, Usual, Usual + 1) and enable both buttons. Two jewels light tiles
    /// 0 and 1, set the disabled text, show the preview and raise NotEnoughtJewelsEvent.
    /// </summary>
    public void UpdateJewels(int type, MaterialClassType classtype, int count)
    {
        // Called before the fields are set, so every call starts from cleared texts, disabled
        // buttons and no resources subscription.
        ResetValues();
        _currentCount = count;
        _currentClassType = classtype;
        _currentType = type;
        var jewel = CoreBase.Game.Dictionary.Jewels[type];
        // There is no class above Legendary to fuse into. The second ResetValues ends with
        // UpdateTilesEnabling(4, 0, Undefined), so that is the tile state left behind.
        if (classtype == MaterialClassType.Legendary)
        {
            UpdateTilesEnabling(0, type, classtype);
            ResetValues();
            if (MaxJewelClassEvent != null)
                MaxJewelClassEvent(type, classtype);
            return;
        }

        UpdateTilesEnabling(count, type, classtype);

        // Four jewels are consumed per fusion; any count above four enables the same four tiles.
        if (count >= 4)
        {
            // On failure, IsSuitableBuildingLevel has already raised its error event, and the
            // ready event is skipped.
            if (!IsSuitableBuildingLevel()) return;

            if (ReadyToCompineEvent != null)
                ReadyToCompineEvent(type, classtype, classtype + 1);

            // This is not null here, because IsSuitableBuildingLevel returns false when no Jewelry
            // building exists.
            var buildData = GetJewelryBuilding();
            double bonusValue = buildData.Building.Levels[buildData.Level].Bonuses[DictionaryInfo.BuildingBonusType.JewelryGemFusingSpeed];
            // The base time is divided by 1 + bonus percent and rounded up: 3600 s with a 7 bonus
            // gives 3600 / 1.07 ≈ 3364.49, shown as 3365 s.
            int time = (int)Math.Ceiling(jewel.JewelLevels[(int)(classtype + 1)].Time / (1 + bonusValue / 100));
            CombineTimeText =  Helper.SecondsToString(time," ");
            UpdateResources(jewel);
            var requiredGold = jewel.JewelLevels[(int) (_currentClassType + 1)].MoneyPrice.Value;
            DonateText = ResourcesTextColor() +  Helper.ConvertIntNumberToString(requiredGold) + "[-]";

            // The preview stays dimmed until the crafted jewel arrives.
            _resultTexture.alpha = 0.7f;
            SetResult(jewel);
            SetButtonsEnabled(true);
            // Keeps the price color current while the block is ready; ResetValues removes this
            // subscription.
            CoreBase.Game.CityManager.ResourcesChanged += OnResourcesChanged;
        }
        else
        {
            // Zero jewels skip the disabled text but still get the preview and the event.
            if (count < 4 && count > 0)
                SetDisableCombineText(jewel, classtype);

            SetResult(jewel);

            if (NotEnoughtJewelsEvent != null)
                NotEnoughtJewelsEvent(type, classtype);

            // The result is ignored; the call runs only for its error event, and its ResetValues
            // clears the preview just set when the building's quality limit is too low.
            IsSuitableBuildingLevel();
        }
    }

    /// <summary>
    /// Returns false when there is no Jewelry building, when its level is missing from the
    /// dictionary, or when its JewelryMaxQuality bonus is below the target class value. Example: a
    /// bonus of 3 with a source class value of 3 fails, because the target is 4. Only the quality
    /// failure resets values.
    /// </summary>
    private bool IsSuitableBuildingLevel()
    { 
        var buildData = GetJewelryBuilding();
        if (buildData == null || !buildData.Building.Levels.ContainsKey(buildData.Level))
        {
            if (BuildingLevelErrorEvent != null)
                BuildingLevelErrorEvent(_currentType, _currentClassType + 1);
            return false;
        }  
        if (buildData.Building.Levels[buildData.Level].Bonuses[DictionaryInfo.BuildingBonusType.JewelryMaxQuality] < (int)_currentClassType + 1)
        {
            ResetValues();
            if (BuildingLevelErrorEvent != null)
                BuildingLevelErrorEvent(_currentType, _currentClassType + 1);
            return false;
        }
        return true;
    }

    private void UpdateResources(DictionaryInfo.Jewel jewel)
    {
        // The resource price turns red when the stock is below it; otherwise it uses
        // ResourcesTextColor.
        long resourceCount = DataHelper.GetResourceCount(Braredex.Vikings.Server.API.Dictionary.ResourceType.Jewel);
        var resPrice = jewel.JewelLevels[(int)(_currentClassType + 1)].ResourcePrice.Value;
        if (resPrice > resourceCount)
            CombineResourceText = "[FF0000]" + Helper.ConvertIntNumberToString(resPrice) + "[-]";
        else
            CombineResourceText = ResourcesTextColor() + Helper.ConvertIntNumberToString(resPrice) + "[-]";
    }

    /// <summary>
    /// Returns the first Jewelry building found in the current city's buildings, or null if there
    /// is none.
    /// </summary>
    protected Data.BuildingData GetJewelryBuilding()
    {
        foreach (var buildData in CoreBase.Game.User.CurrentCity.Buildings)
        {
            if (buildData.Value.Building.Type == DictionaryInfo.BuildingType.Jewelry)
            {
                return buildData.Value;
            }
        }
        return null;
    }

    protected void UpdateTilesEnabling(int enabledTiles, int type, MaterialClassType classtype)
    {
        for (int i = 0; i < _tiles.Count; i++)
        {
            _tiles[i].SetEnabled(i < enabledTiles, type, classtype);
        }
    }

    /// <summary>
    /// Sets every text to zero or empty, hides the result, restarts the idle animation and calls
    /// SetEnabled(true, 0, Undefined) on all four tiles.
    /// </summary>
    public void ResetValues()
    {
        _currentCount = 0;
        CombineTimeText = Helper.SecondsToString(0, " ");
        DonateTimeText = Helper.SecondsToString(0, " ");
        DonateText = ResourcesTextColor() + "0";
        CombineResourceText = ResourcesTextColor() + "0";
        ResultName = string.Empty;
        ResultClassName = string.Empty;
        ResultVisible = false;

        ResetJewelAnimation();
        SetButtonsEnabled(false);
        ClearResultImages();
        UpdateTilesEnabling(4, 0, MaterialClassType.Undefined);

        CoreBase.Game.CityManager.ResourcesChanged -= OnResourcesChanged;
    }

    protected virtual void SetButtonsEnabled(bool enabled)
    {
        // The buttons are null until CreateControls looks them up.
        if (_combineButton == null || _donateButton == null)
            return;

        if (!enabled)
        {
            _combineButton.isEnabled = false;
            _donateButton.isEnabled = false;
        }
        else
        {
            _combineButton.isEnabled = true;
            _donateButton.isEnabled = true;
        }
    }

    /// <summary>
    /// The class sprite is made fully transparent rather than hidden.
    /// </summary>
    protected virtual void ClearResultImages()
    {
        SetImage(ImageProperty, null);
        SetImageFromResource(ClassProperty, null);
        ClassSprite = null;
        if (_classSprite != null)
            _classSprite.color = new Color(0, 0, 0, 0);
    }

    /// <summary>
    /// Order matters: tiles and component lookups must exist before ResetValues touches buttons and
    /// tweens, and CheckCraft then restores a craft already in the queue.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        // Two tiles sit on each side of x = 0, all at the same height.
        AddCombinationTile(new Vector3(-270, 87, 0));
        AddCombinationTile(new Vector3(-148, 87, 0));
        AddCombinationTile(new Vector3(143, 87, 0));
        AddCombinationTile(new Vector3(265, 87, 0));
        CoreBase.Game.CraftManager.JewelCraftChanged += OnJewelCraftChanged;

        _combineButton = Instance.transform.Find("Combine").GetComponent<UIButton>();
        _donateButton = Instance.transform.Find("Donate").GetComponent<UIButton>();
        _classSprite = Instance.transform.Find("ResultElement/MaterialClass").GetComponent<UISprite>();
        _jewelTweenAlpha = Instance.transform.Find("ResultElement/Texture").GetComponent<TweenAlpha>();
        _jewelTweenScale = Instance.transform.Find("ResultElement/Texture").GetComponent<TweenScale>();
        _resultTexture = Instance.transform.Find("ResultElement/Texture").GetComponent<UITexture>();

        ResetValues();
        CheckCraft();
        CoreBase.Game.BuildingManager.Changed += BuildingChangedHadnler;
    }

    /// <summary>
    /// Color tag for price texts; subclasses may override it.
    /// </summary>
    protected virtual String ResourcesTextColor()
    {
        return "[FFE49C]";
    }

    /// <summary>
    /// Queue entries store Id and ClassType one higher than the jewel index and source class used
    /// here. For example, ClassType 3 sets _currentClassType to 2, and the layer gets class 3. Only
    /// the first entry creates a layer, but the fields end with the last entry's values.
    /// </summary>
    protected void CheckCraft()
    {
        foreach (var draftData in CoreBase.Game.User.JewelCraftQueue)
        {
            _currentType = draftData.Value.Id - 1;
            _currentClassType = (MaterialClassType)(draftData.Value.ClassType - 1);
            AddProgress(draftData.Key);
        }
    }

    /// <summary>
    /// Update events change nothing here.
    /// </summary>
    protected void OnJewelCraftChanged(UpdateTypes type, string data)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                AddProgress(data);
                break;
            case UpdateTypes.Update:
                break;
            case UpdateTypes.Remove:
                RemoveProgress();
                break;
        }
    }

    /// <summary>
    /// Also drops the JewelAdded subscription, since the craft it was waiting for has left the
    /// queue.
    /// </summary>
    private void RemoveProgress()
    {
        if (_progress != null)
        {
            CoreBase.Game.CraftManager.JewelAdded -= OnJewelAdded;
            _progress.Clean();
            _progress = null;
        }
    }

    /// <summary>
    /// Does nothing while a layer exists. Otherwise it builds one from the queue entry, the block's
    /// size and the target class, then adds it to the parent and updates the parent.
    /// </summary>
    private void AddProgress(string key)
    {
        if (_progress != null)
            return;
        _progress = IoCSetup.Resolve<JewelryCombinationLayer>(CoreBase.Game.User.JewelCraftQueue[key], PreferableSize, _currentClassType + 1);
        Parent.AddChild(_progress);
        Parent.Update();
    }

    /// <summary>
    /// Recolors the resource price of the current jewel type after the city's resources change.
    /// </summary>
    protected void OnResourcesChanged()
    {
        UpdateResources(CoreBase.Game.Dictionary.Jewels[_currentType]);
    }

    /// <summary>
    /// Looks up the jewel by the reported data.Type. On a match it shows the result, disables the
    /// tiles, raises ResultEvent with the target class, unsubscribes, animates and disables both
    /// buttons.
    /// </summary>
    protected virtual void OnJewelAdded(Data.JewelData data) {
        var jewel = CoreBase.Game.Dictionary.Jewels[data.Type];
        
        var targetClasses = data.Classes;
        // Ignored when the added jewel has no entry for the target class. The subscription
        // remains until a later event passes this check.
        if (!targetClasses.ContainsKey(_currentClassType + 1))
        {
            return;
        }
            

        SetResult(jewel);
        UpdateTilesUnabledOnJewelAdded();

        if (ResultEvent != null)
            ResultEvent(jewel.Id, _currentClassType + 1);

        CoreBase.Game.CraftManager.JewelAdded -= OnJewelAdded;

        PlayJewelCompleteAnimation();
        ResetTexts();

        SetButtonsEnabled(false);
    }

    protected void SetResult(DictionaryInfo.Jewel jewel)
    {
        SetImage(ImageProperty, jewel.GetIconByLevel((int)(_currentClassType + 1)));
        Color classColor;
        NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(_currentClassType + 1), out classColor);
        if (_classSprite != null)
            _classSprite.color = classColor;
       
        SetJewelClass(_currentClassType + 1);
        ResultVisible = true;
        ResultName = jewel.Name;
        // The label is looked up by the target class's numeric value.
        ResultClassName = (string)Language.Forge_Dialog.Material_Types[(int)(_currentClassType + 1)];
    }

    /// <summary>
    /// Virtual; the base version disables every tile.
    /// </summary>
    protected virtual void UpdateTilesUnabledOnJewelAdded()
    {
        UpdateTilesEnabling(0, 0, MaterialClassType.Undefined);
    }

    /// <summary>
    /// Values not listed here, such as Undefined, leave ClassSprite unchanged.
    /// </summary>
    protected virtual void SetJewelClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Simple:
                ClassSprite = "Simple";
                break;
            case MaterialClassType.Usual:
                ClassSprite = "Usual";
                break;
            case MaterialClassType.Unusual:
                ClassSprite = "Unusual";
                break;
            case MaterialClassType.Magic:
                ClassSprite = "Magic";
                break;
            case MaterialClassType.Epic:
                ClassSprite = "Legendary";
                break;
            case MaterialClassType.Legendary:
                ClassSprite = "Epic";
                break;
        }
    }

    /// <summary>
    /// Ignores removals. It recomputes only the combine time, using the same formula as
    /// UpdateJewels, for the first changed key that is a Jewelry building.
    /// </summary>
    protected void BuildingChangedHadnler(UpdateTypes type, int cityId, List<string> keys)
    {
        if (type == UpdateTypes.Remove)
            return;

        // Skipped for Legendary and for a class value of 0.
        if (_currentClassType == MaterialClassType.Legendary || (int)_currentClassType == 0)
            return;

        for (int i = 0; i < keys.Count; i++)
        {
            var buildingData = DataHelper.GetBuildingData(keys[i]);
            if (buildingData.Building.Type != DictionaryInfo.BuildingType.Jewelry)
                continue;

            var jewel = CoreBase.Game.Dictionary.Jewels[_currentType];
            double bonusValue = buildingData.Building.Levels[buildingData.Level].Bonuses[DictionaryInfo.BuildingBonusType.JewelryGemFusingSpeed];
            int time = (int)Math.Ceiling(jewel.JewelLevels[(int)(_currentClassType + 1)].Time / (1 + bonusValue / 100));
            CombineTimeText = Helper.SecondsToString(time," ");
            break;
        }
    }

    /// <summary>
    /// Stops any running tween and restores the scale. It then sets the idle loop: alpha 0.8↔0.5
    /// and scale 1↔0.9, both ping-pong, linear, over 2 s.
    /// </summary>
    private void ResetJewelAnimation()
    {
        if (_jewelTweenScale.isActiveAndEnabled) {
            _jewelTweenAlpha.enabled = false;
            _jewelTweenScale.enabled = false;
            _jewelTweenScale.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        _jewelTweenAlpha.Reset(0);
        _jewelTweenScale.Reset(0);

        _jewelTweenAlpha.from = 0.8F;
        _jewelTweenAlpha.to = 0.5F;
        _jewelTweenAlpha.duration = 2;
        _jewelTweenAlpha.style = UITweener.Style.PingPong;
        _jewelTweenAlpha.method = UITweener.Method.Linear;

        _jewelTweenScale.from = new Vector3(1f, 1f, 1f);
        _jewelTweenScale.to = new Vector3(0.9f, 0.9f, 0.9f);
        _jewelTweenScale.duration = 2;
        _jewelTweenScale.style = UITweener.Style.PingPong;
        _jewelTweenScale.method = UITweener.Method.Linear;

        _jewelTweenAlpha.enabled = true;
        _jewelTweenScale.enabled = true;
    }

    /// <summary>
    /// Fades from 0.8 to 1 once over 1.5 s while the scale pulses to 1.3 and back over 0.75 s each
    /// way. The wait of 0.75 × 2 = 1.5 s then stops both tweens and restores the scale.
    /// </summary>
    protected virtual void PlayJewelCompleteAnimation()
    {
        if (_jewelTweenAlpha == null || _jewelTweenScale == null || _resultTexture == null)
            return;

        _resultTexture.color = new Color(1, 1, 1, 0.7f);
        _jewelTweenScale.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        _jewelTweenAlpha.Reset(0);
        _jewelTweenScale.Reset(0);
        _jewelTweenAlpha.from = 0.8F;
        _jewelTweenAlpha.to = 1;
        _jewelTweenAlpha.duration = 1.5F;
        _jewelTweenAlpha.style = UITweener.Style.Once;
        _jewelTweenAlpha.method = UITweener.Method.EaseOut;

        _jewelTweenScale.from = new Vector3(1f, 1f, 1f);
        _jewelTweenScale.to = new Vector3(1.3F, 1.3F, 1.3F);
        _jewelTweenScale.duration = 0.75F;
        _jewelTweenScale.style = UITweener.Style.PingPong;
        _jewelTweenScale.method = UITweener.Method.EaseOut;

        _jewelTweenAlpha.enabled = true;
        _jewelTweenScale.enabled = true;
        Helper.Wait(_jewelTweenScale.duration * 2, () =>
        {
            // Unity objects test false once destroyed, so nothing runs after the panel is torn
            // down.
            if (!_jewelTweenAlpha)
                return;
            // If ResetJewelAnimation ran during the wait, the method is Linear again, and the idle
            // loop is left running.
            if (_jewelTweenScale.method != UITweener.Method.EaseOut)
                return;

            _jewelTweenAlpha.enabled = false;
            _jewelTweenScale.enabled = false;
            _jewelTweenScale.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        });
    }
}
