/*
 * Shows the remove-building button with an explanation beside it. Description, ButtonText and
 * ButtonEnabled are exposed as EZData properties backed by private Property fields. UpdateData
 * runs after every building or unit update. It hides the block for buildings that are not
 * removable or that have a queued job or demolition; otherwise it picks the text and the enabled
 * state from checks for barracks training, the last building of a type and hospital recovery.
 * RemoveBuilding, the button action, repeats some of these checks before it opens either a
 * barracks training dialog or the delete confirmation.
 */
using System;
using EZData;
using DictionaryInfo;

public class BuildingRemoveBlock : BaseBlock
{
    /// <summary>
    /// Backing stores for the bound properties; the public wrappers below read and write only
    /// through these.
    /// </summary>
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<string> _privateButtonTextProperty = new Property<string>();
    private readonly Property<bool> _privateButtonEnabledProperty = new Property<bool>();

    public BuildingRemoveBlock() : base("BuildingsPanel/RemoveBlock")
    {
        
    }

    #region data

    public Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }
    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value);
        }
    }
    public Property<string> ButtonTextProperty
    {
        get
        {
            return _privateButtonTextProperty;
        }
    }
    public string ButtonText
    {
        get
        {
            return ButtonTextProperty.GetValue();
        }
        set
        {
            ButtonTextProperty.SetValue(value);
        }
    }
    public Property<bool> ButtonEnabledProperty
    {
        get
        {
            return _privateButtonEnabledProperty;
        }
    }
    public bool ButtonEnabled
    {
        get
        {
            return ButtonEnabledProperty.GetValue();
        }
        set
        {
            ButtonEnabledProperty.SetValue(value);
        }
    }

    #endregion

    /// <summary>
    /// Ignored while a server command is pending, a panel is opening or the button is disabled. A
    /// hospital is not removed when CheckRecoveryUnits returns false. For barracks, the first
    /// training entry that belongs to this city opens the training dialog instead, and the method
    /// returns; with no such entry the delete dialog opens.
    /// </summary>
    public void RemoveBuilding()
    {
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
        {
            return;
        }

        if (!ButtonEnabled)
        {
            return;
        }

        var buidlingData = Data.Get<Data.BuildingData>("buildingData");

        if (buidlingData.Building.Type == BuildingType.Hospital && !CoreBase.Game.UnitsManager.CheckRecoveryUnits())
        {
            return;
        }

        if (buidlingData.Building.Type == BuildingType.Barracks)
        {
            foreach (var item in Data.City.UnitsQueue)
            {
                if (item.Value.CityId != Data.CityId)
                {
                    continue;
                }
                
                PanelManager.OpenBarrackIsTrainingDialog(Data.CityId, item.Key, item.Value.Id, item.Value.Count, true);

                return;
            }
       }
        
        PanelManager.OpenDeleteBuildingDialog(Data.Get<Data.BuildingData>("buildingData"));
    }
    
    #region override

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        
        UpdateData();
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        
        UpdateData();
    }
    
    #endregion
    
    #region private methods
    
    /// <summary>
    /// The checks run in order. Running barracks training shows the barracks warning but leaves the
    /// button enabled, so a click reaches the barracks check in RemoveBuilding. The last barracks
    /// disables the button. The last hospital with recovery in progress disables it with its own
    /// message.
    /// </summary>
    private void UpdateData()
    {
        if (Data == null)
        {
            return;
        }
        
        var data = Data.Get<Data.BuildingData>("buildingData");

        if (data == null || !data.Building.Removable)
        {
            Visible = false;
            return;
        }
            
        // ищем здание в очереди
        var queue = DataHelper.GetQueueBuilding(data.Key, Data.CityId, false);
        var destroy = DataHelper.GetDestroyBuilding(data.Key, Data.CityId);

        if (queue != null || destroy != null)
        {
            Visible = false;
            return;
        }
        
        Visible = true;
        
        ButtonText = Language.Common.RemoveBuilding;

        if (IsUnitTrain())
        {
            Description = Language.Barracks_Dialog.YouCantDemolishBarracksIfItIsLastOneInCityOrIfWarriorTrainingProcessIsRunning;
            ButtonEnabled = true;

            return;
        }
        
        if (IsLastBuildingByType())
        {
            Description = Language.Barracks_Dialog.YouCantDemolishBarracksIfItIsLastOneInCityOrIfWarriorTrainingProcessIsRunning;
            ButtonEnabled = false;

            return;
        }
        
        if (IsUnitsRecover() && IsLastBuildingByType(BuildingType.Hospital))
        {
            Description = Language.Message.ImpossibleToDemolishInfirmaryDuringRecoveringWarriorsSpeedUpRecoveringProcess;
            ButtonEnabled = false;
            return;
        }
        
        Description = Language.BuildingInfo.YouCanRemoveBuilding;
        
        ButtonEnabled = true;
    }
    
    /// <summary>
    /// True only for a hospital in a city that has a recovery queue entry.
    /// </summary>
    private bool IsUnitsRecover()
    {
        var data = Data.Get<Data.BuildingData>("buildingData");
        
        if (data.Building.Type != BuildingType.Hospital)
        {
            return false;
        }

        return DataHelper.GetRecoveryQueueData(Data.CityId) != null;
    }

    /// <summary>
    /// True for barracks when the city's unit queue has any entry at all.
    /// </summary>
    private bool IsUnitTrain()
    {
        var data = Data.Get<Data.BuildingData>("buildingData");

        var cityData = DataHelper.GetCity(Data.CityId);

        return data.Building.Type == BuildingType.Barracks && cityData.UnitsQueue.Count > 0;
    }
    
    /// <summary>
    /// True when the building is of the given type and no other building of that type counts;
    /// others at level 0 or being demolished are skipped. For example, with two barracks where the
    /// other is being demolished, the result is true. Returns false for buildings of another type.
    /// </summary>
    private bool IsLastBuildingByType(BuildingType type = BuildingType.Barracks)
    {
        var data = Data.Get<Data.BuildingData>("buildingData");

        if (data.Building.Type != type)
        {
            return false;
        }
        
        var isMoreOneBarracks = false;
        var barracks = DataHelper.GetBuildingsByType(type, Data.CityId);
       
        foreach (var build in barracks)
        {
            if (build.Key == data.Key)
            {
                continue;
            }

            if (build.Level == 0)
            {
                continue;
            }
            
            var destroy = DataHelper.GetDestroyBuilding(build.Key, Data.CityId);

            if (destroy != null)
            {
                continue;
            }

            isMoreOneBarracks = true;
            break;
        }
        
        return !isMoreOneBarracks;
    }
    #endregion
}
