/*
 * Lists what a building needs for its next level and hides itself when there is nothing to show.
 * On each building update it clears old rows, hides while the building is queued or being
 * demolished, and asks DataHelper for the problems of upgrading to level + 1. Without
 * "buildingData" it uses the "building" entry at level 0, so the requirements for level 1 appear.
 */
using UnityEngine;

public class BuildingRequirementsBlock : RequirementBlock
{
    public BuildingRequirementsBlock() : base()
    {
        
    }
    
    #region override

    /// <summary>
    /// Requirement rows go under the child transform named "Table".
    /// </summary>
    public override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("Table");
        }
    }
    
    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();

        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
        {
            return;
        }

        // Old rows are removed before any visibility check, so every early return leaves the block
        // with no rows.
        CleanChilds();
        
        var data = Data.Get<Data.BuildingData>("buildingData");

        if (data != null)
        {
            // ищем здание в очереди
            var queue = DataHelper.GetQueueBuilding(data.Key, Data.CityId, false);
            var destroy = DataHelper.GetDestroyBuilding(data.Key, Data.CityId);

            if (queue != null || destroy != null)
            {
                Visible = false;
                return;
            }
        }
        
        
        var building = data != null ? data.Building : Data.Get<DictionaryInfo.Building>("building");
        
        var level = data != null ? data.Level : 0;
        
        // Target level is one above the current level; a building at level 4 shows the
        // requirements for level 5.
        var condition = DataHelper.GetUpgradeProblems(Data.CityId, level + 1, building);
        
        if (condition == null || condition.Requirements.Count == 0)
        {
            Visible = false;
            return;
        }
        
        RequirementsText = string.Format(Language.BuildingInfo.RequirementImprove, level + 1);
        
        FillRequirements(condition);

        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
        
        Visible = true;
    }
    
    #endregion
}
