/*
 * Fills the description block of a research panel whenever research data changes. It reads the
 * research's dictionary entry and the user's current level, then formats the localized description
 * from the current value and the gain to the next level. It also marks the block unlocked and sets
 * the icon. Subclasses supply the extra-info line through GetAdditionalInfoString.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;

public abstract class ResearchDescriptionBlock : DescriptionBlock
{
    public ResearchDescriptionBlock(bool isResearch, string prefab = null)
        : base(prefab, isResearch)
    { }

    protected override void ResearchUpdated()
    {
        base.ResearchUpdated();

        if (Data == null) return;
        IsLock = false;
        var researchType = Data.ResearchType;
        var researchInfo = CoreBase.Game.Dictionary.Research[researchType];
        var currentLevel = DataHelper.GetUserResearchLevel(researchType);
        // Next level is capped at MaxLevel. With MaxLevel 10, level 3 gives 4, level 9 gives 10,
        // and level 10 stays 10, so the gain shown at the top level is 0.
        var nextLevel = currentLevel + 1 < researchInfo.MaxLevel ? currentLevel + 1 : researchInfo.MaxLevel;
        // Level 0 means the research was never learned, so the current value counts as 0 instead
        // of being read from Levels.
        var currentValue = currentLevel > 0 ? researchInfo.Levels[currentLevel].Value : 0;
        try
        {
            Description = string.Format((string)Language.Researches.Description_tech[(int)researchInfo.Type],
            currentValue, researchInfo.Levels[nextLevel].Value - currentValue);
        }
        catch (Exception) { }
        AdditionalInfo = GetAdditionalInfoString(currentLevel, researchInfo.MaxLevel);
        AdditionalInfoVisibility = true;
        IsResearch = true;
        SetImage(BuildingImageProperty, DataHelper.GetResearchIcon(researchInfo));
    }

    protected abstract string GetAdditionalInfoString(int currentLevel, int maxLevel);
}
