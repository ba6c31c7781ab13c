/*
 * Shows one of the player's own running building or research processes, with a button to ask the
 * alliance for help, a speedup button and a free-completion button. _data is a BuildingData or a
 * ResearchData, and each method branches on its runtime type. CreateControls sets the texts and
 * calls UpdateTime once. FrameUpdate then polls every frame, refreshing the help state when the
 * user's help requests change and enabling free completion once remaining time falls under the
 * free threshold.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

class MyHelpRequestItem : DynamicControl
{
	/// <summary>
	/// Only BuildingData and ResearchData are handled; any other type leaves the row's texts mostly
	/// unset.
	/// </summary>
	private	BaseData _data;

    #region Properties
    /// <summary>
    /// True once a help request for this process exists; set by UpdateTime and kept in step by
    /// FrameUpdate.
    /// </summary>
    private readonly EZData.Property<bool> _privateHelpEnabledProperty = new EZData.Property<bool>();
	public EZData.Property<bool> HelpEnabledProperty
	{
		get
		{
			return _privateHelpEnabledProperty;
		}
	}
	public bool HelpEnabled
	{
		get
		{
			return HelpEnabledProperty.GetValue();
		}
		set
		{
			HelpEnabledProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Latches: FrameUpdate only sets it while it is false, so once true it stays true.
	/// </summary>
	private readonly EZData.Property<bool> _privateFreeBoostEnabledProperty = new EZData.Property<bool>();
	public EZData.Property<bool> FreeBoostEnabledProperty
	{
		get
		{
			return _privateFreeBoostEnabledProperty;
		}
	}
	public bool FreeBoostEnabled
	{
		get
		{
			return FreeBoostEnabledProperty.GetValue();
		}
		set
		{
			FreeBoostEnabledProperty.SetValue(value);
		}
	}
	
	private readonly EZData.Property<string> _privateUserNameProperty = new EZData.Property<string>();
    public EZData.Property<string> UserNameProperty
    {
        get
        {
            return _privateUserNameProperty;
        }
    }
    public string UserName
    {
        get
        {
            return UserNameProperty.GetValue();
        }
        set
        {
            UserNameProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();
    public EZData.Property<string> MessageProperty
    {
        get
        {
            return _privateMessageProperty;
        }
    }
    public string Message
    {
        get
        {
            return MessageProperty.GetValue();
        }
        set
        {
            MessageProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateHelpBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> HelpBtnLabelProperty
    {
        get
        {
            return _privateHelpBtnLabelProperty;
        }
    }
    public string HelpBtnLabel
    {
        get
        {
            return HelpBtnLabelProperty.GetValue();
        }
        set
        {
            HelpBtnLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TimeTextProperty
    {
        get
        {
            return _privateTimeTextProperty;
        }
    }
    public string TimeText
    {
        get
        {
            return TimeTextProperty.GetValue();
        }
        set
        {
            TimeTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<float> _privateScrollValueProperty = new EZData.Property<float>();
    public EZData.Property<float> ScrollValueProperty
    {
        get
        {
            return _privateScrollValueProperty;
        }
    }
    public float ScrollValue
    {
        get
        {
            return ScrollValueProperty.GetValue();
        }
        set
        {
            ScrollValueProperty.SetValue(value);
        }
    }
	#endregion //Properties

    public MyHelpRequestItem(BaseData data)
        : base("AlliancePanel/AllianceMyHelpItemControl")
    {
		_data = data;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

		// Default text while no help request exists; UpdateTime overwrites it with the helper
		// count once one is found.
		TimeText = Language.Alliance_PlayerIn_HelpClan_Screen.YouHaventRequestedHelp;
		
		// Stays at the enum default if _data is neither type.
		HelpType type = default(HelpType);
		if(_data is BuildingData)
		{
			var data = _data as BuildingData;
			UserName = Language.City_Dialog.UpgradingBuilding;
			
			type = HelpType.Building;
			
			// Level 1 is treated as construction; higher levels use the improvement message with
			// the level.
			if(data.Level == 1)
			{
				Message = string.Format(Language.BuildingInfo.BuildingsConstructionInProgress, DataHelper.GetBuildingName(data));
			}
			else
			{
				Message = string.Format(Language.SpeedUpProcess_Dialog.BuildingIsImprovedUpToLevel, DataHelper.GetBuildingName(data), data.Level);
			}	
		}
		
		if(_data is ResearchData)
		{
			var data = _data as ResearchData;
			UserName = Language.City_Dialog.UpgradingResearch;
			
			type = HelpType.Research;
			Message = string.Format(Language.SpeedUpProcess_Dialog.ResearchesInProgress, Language.Researches.Name[(int)data.Research.Type].Value, data.Level);
		}
        
		UpdateTime(type);
    }
    
    private void UpdateTime(HelpType type)
	{
		// Nothing changes when no request is found, so HelpEnabled is never set false here and the
		// last texts stay. Example: 2 helpers with a maximum of 4 gives 2/4 and 0.5.
		AllianceHelpRequestData requestData = GetHelpRequest(type);
		if(requestData != null)
		{
			HelpEnabled  = true;
			int max = GetMaxHelpRequests();
			TimeText = requestData.HelpersCount + "/" + max;
			ScrollValue = (float)requestData.HelpersCount / max;
		}
	}
	
	/// <summary>
	/// Finds the first entry in UserHelpRequests whose type matches and whose ProcessKey equals
	/// this process's QueueKey, or returns null. The key stays empty when _data is not of the type
	/// asked for. Unlike ContainsUserHelpRequest in FrameUpdate, the city id is not compared here.
	/// </summary>
	private AllianceHelpRequestData GetHelpRequest(HelpType type)
	{
		string processKey = string.Empty;
		if(type == HelpType.Building)
		{
			var data = _data as BuildingData;
			if(data != null)
			{
				processKey = data.QueueKey;
			}
		}
		
		if(type == HelpType.Research)
		{
			var data = _data as ResearchData;
			if(data != null)
			{
				processKey = data.QueueKey;
			}
		}
		var users = CoreBase.Game.User;
		foreach (var item in users.UserHelpRequests)
		{
			if(item.Type != type)
				continue;
			if(item.ProcessKey == processKey)
				return item;
		}
		
		return null;
	}
	
	protected override void FrameUpdate()
    {
        base.FrameUpdate();
        
        if(_data is BuildingData)
        {
        	var data = (BuildingData)_data;
        	// Polled every frame; only when the answer differs from HelpEnabled is the flag
        	// updated and UpdateTime run, so the helper texts refresh on the transition rather
        	// than each frame.
        	if(HelpEnabled != CoreBase.Game.User.ContainsUserHelpRequest(Braredex.Vikings.Server.API.Dictionary.HelpType.Building, data.QueueKey, data.CityId))
			{
				HelpEnabled = CoreBase.Game.User.ContainsUserHelpRequest(Braredex.Vikings.Server.API.Dictionary.HelpType.Building, data.QueueKey, data.CityId);
				UpdateTime(HelpType.Building);
			}
			if(!FreeBoostEnabled)
			{
				// Free completion turns on when remaining time is strictly below the free speedup
				// seconds: with a threshold of 300, 299 enables it and 300 does not.
				FreeBoostEnabled = data.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
			}
        }
        
        if(_data is ResearchData)
        {
        	var data = (ResearchData)_data;
        	if(HelpEnabled != CoreBase.Game.User.ContainsUserHelpRequest(Braredex.Vikings.Server.API.Dictionary.HelpType.Research, data.QueueKey, data.CityId))
			{
				HelpEnabled = CoreBase.Game.User.ContainsUserHelpRequest(Braredex.Vikings.Server.API.Dictionary.HelpType.Research, data.QueueKey, data.CityId);
				UpdateTime(HelpType.Research);
			}
			if(!FreeBoostEnabled)
			{
				FreeBoostEnabled = data.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
			}
        }
    }
    
    private int GetMaxHelpRequests()
    {
    	int max = 0;
    	// The maximum helpers come from a table keyed by the current city's castle level; a level
    	// missing from the table leaves max at 0.
    	CoreBase.Game.Dictionary.HelpRequestCount.TryGetValue(CoreBase.Game.User.CurrentCity.Castle.Level, out max);
    
    	return max;
    }

	/// <summary>
	/// Only sends the request; HelpEnabled and the texts change later when FrameUpdate sees the new
	/// request. Buildings need the city id and queue key, research only the queue key.
	/// </summary>
	public void HelpClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
		if (_data is BuildingData)
		{
			var buildingData = (BuildingData) _data;
			CoreBase.Server.Alliance.RequestConstructHelp(buildingData.CityId, buildingData.QueueKey);
		}

        if (_data is ResearchData)
        {
            var data = (ResearchData)_data;
            CoreBase.Server.Alliance.RequestResearchHelp(data.QueueKey);
        }
	}
	
	/// <summary>
	/// Opens the speedup panel for the process; buildings pass the city id and queue key, research
	/// only the queue key.
	/// </summary>
	public void Accelerate()
	{
		if (_data is BuildingData)
		{
			var data = (BuildingData) _data;
			PanelManager.ShowBuildingSpeedup(data.CityId, data.QueueKey);
		}

		if (_data is ResearchData)
		{
			var data = (ResearchData) _data;
			PanelManager.ShowResearchSpeedup(data.QueueKey);
		}
	}
	
	public void FreeAccelerate()
	{
		if (_data is BuildingData)
		{
			var data = (BuildingData) _data;
			
			// A disabled free acceleration returns before any server call is made.
			if(data.FreeAccelerateDisabled())
            {
            	return;
            }
            
			CoreBase.Server.Building.Complete(data.CityId, data.QueueKey);
		}
		
		if (_data is ResearchData)
		{
			var data = (ResearchData) _data;
			
			if(data.FreeAccelerateDisabled())
            {
            	return;
            }
			
			CoreBase.Server.Research.Complete(data.QueueKey);
		}
	}
}
