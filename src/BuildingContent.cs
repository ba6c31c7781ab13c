/*
 * Builds the body of a building dialog. When the shared Data holds an "isBuilding" key it shows
 * only a CommonBuildingContent. Otherwise FillContent chooses a set of tabs from the building's
 * type, creates a TabControl and adds one tab per page through the two CreateTab overloads. The
 * selected tab is kept in Data under "tabIndex". Reset restores that selection and then subscribes
 * TabChanged, which writes each new index back and refreshes the CaptionPanel title. Back and
 * SetTab read the same key, so the stored index and the tab control have to agree for them to act.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using DictionaryInfo;
using Data;

public class BuildingContent : VerticalDynamicContent
{
    /// <summary>
    /// Building whose type chooses the tab layout and whose name feeds the panel caption;
    /// GetBuildingType and Back check it for null.
    /// </summary>
    protected readonly Building _building;

    /// <summary>
    /// Stays null until FillContent creates it in one of the typed branches; the default branch and
    /// the "isBuilding" path leave it null, which is why CreateTab, Reset, Back and SetTab test it
    /// first.
    /// </summary>
    protected TabControl _tab;

    #region public methods
    
    /// <summary>
    /// Only stores the building and picks the vertical layout on the "EmptyControl" prefab; tabs
    /// are built later in CreateControls.
    /// </summary>
    public BuildingContent(Building building) : base("EmptyControl")
    {
        _layoutType = LayoutType.Vertical;
        _building = building;
    }
    
    /// <summary>
    /// The parent panel seen as a CaptionPanel; the cast yields null for any other parent type, and
    /// TabChanged checks for that before use.
    /// </summary>
    protected CaptionPanel CaptionPanel
    {
        get
        {
            return ParentPanel as CaptionPanel;
        }
    }
    
    /// <summary>
    /// Undefined when no building was given, otherwise the building's own type.
    /// </summary>
    public BuildingType GetBuildingType()
    {
        if (_building == null)
        {
            return BuildingType.Undefined;
        }

        return _building.Type;
    }
    
    #endregion

    #region override

    protected override void CreateControls()
    {
        base.CreateControls();

         // With "isBuilding" present only the common info content is added and no tab control is
         // made, so _tab stays null.
         if (Data.Contain("isBuilding"))
        {
            AddChild<CommonBuildingContent>();
        } 
        else
        {
            FillContent();
        }
    }

    /// <summary>
    /// Each typed branch creates the TabControl and adds it as a child before any CreateTab call,
    /// because CreateTab returns null while _tab is null. The order of CreateTab calls fixes the
    /// indices stored under "tabIndex", counting from zero; for example Barracks gives info 0,
    /// forces 1 and training 2.
    /// </summary>
    protected virtual void FillContent()
    {
        switch (_building.Type)
        {
            case BuildingType.MilitaryBlock:
            {
                _tab = new TabControl("TabButton", "TabControl");

                AddChild(_tab);

                // A content passed twice to CreateTab goes through the ITabProgressContent
                // overload and gets a ProgressTabButton bound to itself.
                var assaultContent = IoCSetup.Resolve<MilitaryBlockAssaultListContent>();
                CreateTab(new CommonBuildingContent(), Language.Barracks_Dialog.Tab_Info, TabButtonIcons.Info);
                CreateTab(assaultContent, assaultContent, Language.WarBloc_Dialog.Tab_Onslaughts, TabButtonIcons.Assault);

                break;
            }

            case BuildingType.Barracks:
            {
                _tab = new TabControl("TabButton", "TabControl");
                AddChild(_tab);

                var barrackTrainContent = IoCSetup.Resolve<BarrackTrainContent>();

                CreateTab(new CommonBuildingContent(), Language.Barracks_Dialog.Tab_Info, TabButtonIcons.Info);
                CreateTab(IoCSetup.Resolve<BarrackUnitListContent>(), Language.Barracks_Dialog.Tab_Forces, TabButtonIcons.Army);
                CreateTab(barrackTrainContent, barrackTrainContent, Language.Barracks_Dialog.Tab_Training, TabButtonIcons.Training);

                break;
            }

            case BuildingType.Watchtower:
            {
                _tab = new TabControl("TabButton", "TabControl");
                AddChild(_tab);

                CreateTab(IoCSetup.Resolve<SentinelInfo>(), Language.WatchTower_Dialog.Tab_Info, TabButtonIcons.Info);
                CreateTab(IoCSetup.Resolve<SentinelContent>(), Language.WatchTower_Dialog.Tab_Navigator, TabButtonIcons.Sentinel);

                // The watchtower sets DontCleanPanel on ParentPanel directly, whereas the Forge
                // and Jewelry branches set it through the CaptionPanel cast.
                ParentPanel.DontCleanPanel = true;
                break;
            }

            case BuildingType.Academy:
            {
                _tab = new TabControl("TabButton", "TabControl");
                AddChild(_tab);

                // Resolved with the tab control as an argument; whenever this tab is selected,
                // TabChanged lets it update the caption instead of using GetPanelCaption.
                var solutionContent = IoCSetup.Resolve<ResearchContent>(_tab);

                CreateTab(new CommonBuildingContent(), Language.Researches_Dialog.Tab_Info, TabButtonIcons.Info);
                CreateTab(solutionContent, solutionContent, Language.Researches_Dialog.Tab_Research, TabButtonIcons.Research);

                break;
            }

            case BuildingType.Forge:
            {
                _tab = new TabControl("TabButton", "TabControl");
                AddChild(_tab);

                CaptionPanel.DontCleanPanel = true;

                var craftContent = IoCSetup.Resolve<CraftContent>();

                CreateTab(new CommonBuildingContent(), Language.Forge_Dialog.Tab_Info, TabButtonIcons.Info);
                CreateTab(IoCSetup.Resolve<CombinationContent>(), Language.Forge_Dialog.Tab_Materials, TabButtonIcons.Combine);
                CreateTab(craftContent, craftContent, Language.Forge_Dialog.Tab_Items, TabButtonIcons.Craft);
                CreateTab(IoCSetup.Resolve<StorehouseContent>(), Language.Forge_Dialog.Tab_Storage, TabButtonIcons.Storage);

                break;
            }

            case BuildingType.Jewelry:
            {
                _tab = new TabControl("TabButton", "TabControl");

                AddChild(_tab);

                CaptionPanel.DontCleanPanel = true;

                var combinationContent = IoCSetup.Resolve<JewelryCombintionContent>();

                CreateTab(new CommonBuildingContent(), Language.Forge_Dialog.Tab_Info, TabButtonIcons.Info);
                CreateTab(combinationContent, combinationContent, Language.Jewellery_Dialog.TabName_Combine, TabButtonIcons.Combine);
                CreateTab(IoCSetup.Resolve<JewelryInlayContent>(), Language.Jewellery_Dialog.TabName_Inlay, TabButtonIcons.Incrustation);
                CreateTab(IoCSetup.Resolve<JewelrySafeContent>(), Language.Jewellery_Dialog.TabName_Cache, TabButtonIcons.Safe);

                break;
            }

            case BuildingType.Hospital:
            {
                _tab = new TabControl("TabButton", "TabControl");
                AddChild(_tab);

                CreateTab(new CommonBuildingContent(), Language.Lazaret_Dialog.Tab_Info, TabButtonIcons.Info);

                var contentRecovery = IoCSetup.Resolve<HospitalContent>();
                // The returned button is stored on the content before UpdatePlusIcon and
                // CheckRecoveryProgress run, so both calls happen while the content already holds
                // its tab button.
                contentRecovery.TabButton = CreateTab(contentRecovery, contentRecovery, Language.Lazaret_Dialog.Tab_Recovery, TabButtonIcons.Infirmary);
                contentRecovery.UpdatePlusIcon();
                contentRecovery.CheckRecoveryProgress();

                var contentResurrection = IoCSetup.Resolve<HospitalContentResurrection>();
                // The plain overload is used here, so resurrection gets an ordinary TabButton
                // rather than a progress one.
                contentResurrection.TabButton = CreateTab(contentResurrection, Language.Lazaret_Dialog.Tab_Resurrection,
                                                          TabButtonIcons.Resurrection);
                contentResurrection.UpdatePlusIcon();

                break;
            }

            case BuildingType.Market:
            {
                _tab = new TabControl("TabButton", "TabControl");
                AddChild(_tab);

                CreateTab(new CommonBuildingContent(), Language.Market_Dialog.Tab_Info, TabButtonIcons.Info);
                CreateTab(IoCSetup.Resolve<MarketContent>(), Language.Market_Dialog.Tab_ResoursesHelp, TabButtonIcons.HelpResources);
                
                break;
            }
            
            case BuildingType.CommandCenter:
            {
                _tab = new TabControl("TabButton", "TabControl");
                AddChild(_tab);
                
                var unitsContent = IoCSetup.Resolve<CommandCenterUnitsContent>();
                
                var marchesContent = IoCSetup.Resolve<CommandCenterMarchesContent>();
                
                var garrisonContent = IoCSetup.Resolve<CommandCenterGarrisonContent>();
                
                CreateTab(new CommonBuildingContent(), Language.CommandCenter_Dialog.Tab_Info, TabButtonIcons.Info);
                CreateTab(unitsContent, Language.CommandCenter_Dialog.Tab_ForcesInCity, TabButtonIcons.ArmyInTown);
                
                // Marches and garrisons store their progress buttons first and refresh their
                // counters right after.
                marchesContent.TabButton = CreateTab(marchesContent, marchesContent, Language.CommandCenter_Dialog.Tab_Marches, TabButtonIcons.Marches);
                marchesContent.UpdateCounter();

                garrisonContent.TabButton = CreateTab(garrisonContent, garrisonContent, Language.CommandCenter_Dialog.Tab_Garrisons, TabButtonIcons.Garrison);
                garrisonContent.UpdateCounter();

                break;
            }

            case BuildingType.Embassy:
            {
                _tab = new TabControl("TabButton", "TabControl");
                AddChild(_tab);
                
                CreateTab(new CommonBuildingContent(), Language.Embassy_Dialog.Tab_Info, TabButtonIcons.Info);
                
                // Both embassy contents are resolved with the tab control and added through the
                // plain overload.
                var reinforcementsContent = IoCSetup.Resolve<EmbassyContent>(_tab);
                CreateTab(reinforcementsContent, Language.Embassy_Dialog.Tab_Reinforcements, TabButtonIcons.Reinforcements);
                
                var assaultContent = IoCSetup.Resolve<EmbassyAssaultContent>(_tab);
                CreateTab(assaultContent, Language.Embassy_Dialog.Tab_ReadyForOnslaught, TabButtonIcons.Assault);
                
                break;
            }

            case BuildingType.PalaceWarrior:
            {
                _tab = new TabControl("TabButton", "TabControl");
                AddChild(_tab);
                
                var heroContent = IoCSetup.Resolve<HeroContent>();
                var heroSetContent = IoCSetup.Resolve<HeroSetContent>();
                
                CreateTab(new CommonBuildingContent(), Language.PalaceWarrior_Dialog.Tab_Info, TabButtonIcons.Info);
                CreateTab(heroContent, Language.PalaceWarrior_Dialog.Tab_Hero, TabButtonIcons.Hero);
                CreateTab(heroSetContent, Language.SetHero.SetsHero_Tab, TabButtonIcons.Safe);
                
                break;
            }

            case BuildingType.Castle:
            {
                _tab = new TabControl("TabButton", "TabControl");
                AddChild(_tab);

                var profileContent = IoCSetup.Resolve<ProfileContent>();
                var townStatisticsContent = IoCSetup.Resolve<TownStatisticsContent>(_tab);
                
                CreateTab(new CommonBuildingContent(), Language.Stronghold_Dialog.Tab_Info, TabButtonIcons.Info);
                CreateTab(profileContent, Language.Stronghold_Dialog.Tab_Profile, TabButtonIcons.Profile);
                CreateTab(townStatisticsContent, Language.Stronghold_Dialog.Tab_Statistics, TabButtonIcons.StatisticsСity);

                break;
            }
                
            default:
            {
                //Create default building content instead show empty dialog with one item navigation dialog
                AddChild<CommonBuildingContent>();
                break;
            }
        }
    }
    
    /// <summary>
    /// Runs only when a tab control exists. A pending "unitsTrainingSuccess" flag wins over the
    /// stored "tabIndex", and the flag is then removed so it takes effect once. The control's
    /// SelectedIndex is written back, so Data holds what the control actually selected.
    /// </summary>
    protected override void Reset()
    {
        if (_tab != null)
        {
            if (Data != null)
            {
                if (Data.Contain("unitsTrainingSuccess"))
                {
                    // After a successful training the third tab (index 2) opens; this matches the
                    // barracks order of info, forces, training with index counting from zero,
                    // so the index must follow any change to that tab list.
                    _tab.SetSelectedIndex(2, true);
                }
                else
                {
                    _tab.SetSelectedIndex(Data.Get<int>("tabIndex"), true);
                }
                
                Data.Remove("unitsTrainingSuccess");

                Data.Set("tabIndex", _tab.SelectedIndex);
            }
            
            // Subscribed only after the selection above is made, so that selection is not reported
            // to TabChanged through this handler.
            _tab.Changed += TabChanged;
        }

        base.Reset();
    }
    
    #endregion

    #region protected methods

    /// <summary>
    /// Default caption: the localized building label, a colon and the building name from
    /// DataHelper; subclasses can override it.
    /// </summary>
    protected virtual string GetPanelCaption(Building building)
    {
        return Language.BuildingInfo.Building + ": " + DataHelper.GetBuildingName(building);
    }

    #endregion

    #region private methods

    /// <summary>
    /// Runs on each tab switch. The new index is stored first because the tab lookup below reads it
    /// back from Data. When the parent is a CaptionPanel, a ResearchContent tab sets the caption
    /// itself; any other tab gets GetPanelCaption.
    /// </summary>
    private void TabChanged()
    {
        Data.Set("tabIndex", _tab.SelectedIndex);

        var panel = CaptionPanel;
        
        if (panel == null)
        {
            return;
        }
        
        var researchContent = _tab.GetTab(Data.Get<int>("tabIndex")) as ResearchContent;

        if (researchContent != null)
        {
            researchContent.UpdateCaption();
        }
        else
        {
            panel.Caption = GetPanelCaption(_building);
        }
    }

    /// <summary>
    /// Adds a plain tab with the given icon and label; adds nothing and returns null when
    /// FillContent has not created _tab.
    /// </summary>
    protected TabButton CreateTab(DynamicControl tabContent, string tabName, string spriteIcon)
    {
        if (_tab == null)
        {
            return null;
        }

        var button = _tab.AddTab(tabContent, spriteIcon);

        button.Text = tabName;

        return button;
    }

    /// <summary>
    /// Same as the plain overload, but creates a ProgressTabButton bound to progressContent; every
    /// caller in FillContent passes the tab content itself here.
    /// </summary>
    protected ProgressTabButton CreateTab(DynamicControl tabContent, ITabProgressContent progressContent, string tabName, string spriteIcon)
    {
        if (_tab == null)
        {
            return null;
        }

        var button = _tab.AddProgressTab(tabContent, progressContent, spriteIcon);

        button.Text = tabName;

        return button;
    }

    #endregion

    #region public methods

    /// <summary>
    /// Passes a back request on to the current tab. It returns true only when the tab at the stored
    /// index is a BuildingContentControl whose own Back returns true. It returns false when tabs,
    /// building or Data are missing, or when that tab is of another type.
    /// </summary>
    public bool Back()
    {
        if (_tab == null || _building == null)
        {
            return false;
        }

        if (Data == null)
        {
            return false;
        }
       
        var tabIndex = Data.Get<int>("tabIndex");
        
        var tabContent = _tab.GetTab(tabIndex) as BuildingContentControl;
        
        return tabContent != null && tabContent.Back();
    }

    public DynamicControl GetTabByIndex(int index)
    {
        return _tab.GetTab(index);
    }

    /// <summary>
    /// Does nothing when tabIndex equals the stored index or when the stored index names no tab.
    /// Otherwise it selects the tab, passing false where Reset passes true, stores the control's
    /// SelectedIndex and subscribes TabChanged. For example, with "tabIndex" at 1, SetTab(1)
    /// returns at once, while SetTab(2) selects tab 2 and stores 2.
    /// </summary>
    public void SetTab(int tabIndex)
    {
        if (_tab == null)
        {
            return;
        }

        if (tabIndex == Data.Get<int>("tabIndex"))
        {
            return;
        }
        
        if (_tab.GetTab(Data.Get<int>("tabIndex")) == null)
        {
            return;
        }

        _tab.SetSelectedIndex(tabIndex, false);
        
        Data.Set("tabIndex", _tab.SelectedIndex);

        _tab.Changed += TabChanged;
    }
    
    #endregion
}
