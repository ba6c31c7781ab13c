using System.Collections.Generic;
using Data;
using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

#if NGUI
using reIU2D.NGUI;
#else
#endif

public abstract class TaskAwardsBlock : DynamicControl
{
#region Properties
    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    
    public override Transform ContentTransform { get { return Instance.transform.Find("childs"); } }
#endregion
    
#region Private variables
    private readonly string _taskId;
    private readonly List<PresentData> _presents;
    
#endregion
    
#region Unity methods
    public TaskAwardsBlock(string taskId, List<PresentData> presents) : base("Blocks/Task/TaskAwardsBlock")
    {
        _taskId = taskId;
        _presents = presents; 
    }
    
    public override void Clean()
    {
        CoreBase.Server.Task.Changed -= TaskChangedHandler;
        CoreBase.Server.Task.TasksRemoveAll -= TaskRemoveAllHandler;
        base.Clean();
    }
#endregion
    
#region Override methods
    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Tasks_Dialog.Reward;

	    var builders = GetPresentsByType(PresentType.Building);
        
	    for (int i = 0; i < builders.Count; i++)
	    {
	        AddAwardBonusBlock(builders[i]);
	    }

	    var levels = GetPresentsByType(PresentType.Level);
        
	    for (int i = 0; i < levels.Count; i++)
	    {
	        AddAwardBonusBlock(levels[i]);
	    }

	    var points = GetPresentsByType(PresentType.Points);
        
	    for (int i = 0; i < points.Count; i++)
	    {
	        AddAwardBonusBlock(points[i]);
	    }

	    var units = GetPresentsByType(PresentType.Unit);
        
	    for (int i = 0; i < units.Count; i++)
	    {
	        AddAwardBonusBlock(units[i]);
	    }

	    var vipMoney = GetPresentsByType(PresentType.Money);
        
	    for (int i = 0; i < vipMoney.Count; i++)
	    {
	        AddAwardBonusBlock(vipMoney[i]);
	    }

	    var mightPoints = GetPresentsByType(PresentType.MightPoints);
        
	    for (int i = 0; i < mightPoints.Count; i++)
	    {
	        AddAwardBonusBlock(mightPoints[i]);
	    }

	    var technologies = GetPresentsByType(PresentType.Technology);
        
	    for (int i = 0; i < technologies.Count; i++)
	    {
	        AddAwardBonusBlock(technologies[i]);
	    }

	    var itemTechs = GetPresentsByType(PresentType.Items);
        
	    for (int i = 0; i < itemTechs.Count; i++)
	    {
	        AddAwardBonusBlock(itemTechs[i]);
	    }

	    var boosts = GetPresentsByType(PresentType.Boost);
        
	    for (int i = 0; i < boosts.Count; i++)
	    {
	        AddAwardBonusBlock(boosts[i]);
	    }

        var resources = GetPresentsByType(PresentType.Resource);
        var coins = GetResourceByType(resources, ResourceType.Coins);
        
        for (int i = 0; i < coins.Count; i++)
        {
            AddAwardBonusBlock(coins[i]);
        }

        var wood = GetResourceByType(resources, ResourceType.Wood);
        
        for (int i = 0; i < wood.Count; i++)
        {
            AddAwardBonusBlock(wood[i]);
        }

        var food = GetResourceByType(resources, ResourceType.Food);
        
        for (int i = 0; i < food.Count; i++)
        {
            AddAwardBonusBlock(food[i]);
        }

        var iron = GetResourceByType(resources, ResourceType.Iron);
        for (int i = 0; i < iron.Count; i++)
        {
            AddAwardBonusBlock(iron[i]);
        }

        var stone = GetResourceByType(resources, ResourceType.Stone);
        for (int i = 0; i < stone.Count; i++)
        {
            AddAwardBonusBlock(stone[i]);
        }
        
        Update();

        CoreBase.Server.Task.Changed += TaskChangedHandler;
        CoreBase.Server.Task.TasksRemoveAll += TaskRemoveAllHandler;
    }

    protected abstract void AddAwardBonusBlock(PresentData data);
#endregion
    
#region Private methods
    private List<PresentData> GetPresentsByType(PresentType type)
    {
        var resultList = new List<PresentData>();
        
        for (int i = 0; i < _presents.Count; i++)
        {
            if (_presents[i].Type != type)
            {
                continue;
            }
            
            resultList.Add(_presents[i]);
        }

        return resultList;
    }
    
    private List<PresentData> GetResourceByType(List<PresentData> resList, ResourceType type)
    {
        var resultList = new List<PresentData>();
        
        for (int i = 0; i < resList.Count; i++)
        {
            if (resList[i].Resource != type)
            {
                continue;
            }
            
            resultList.Add(resList[i]);
        }

        return resultList;
    }

    private void TaskChangedHandler(UpdateTypes type, TaskEventData v)
    {
        if (type != UpdateTypes.Remove)
        {
            return;
        }

        for (int i = 0; i < v.Tasks.Count; i++)
        {
            if (v.Tasks[i].Id != _taskId)
            {
                continue;
            }
            
            Clean();
            break;
        }
    }

    private void TaskRemoveAllHandler()
    {
        Clean();
    }
#endregion
}
