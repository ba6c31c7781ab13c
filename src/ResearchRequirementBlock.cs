/*
 * Lists the unmet requirements for the next level of the panel's research. It rebuilds on every
 * research or building update and shows only when the research is not queued and the next level
 * has at least one requirement.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchRequirementBlock : RequirementBlock
{
    public ResearchRequirementBlock()
    { }

    protected override void ResearchUpdated()
    {
        base.ResearchUpdated();

        UpdateValues();
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();

        UpdateValues();
    }

    private void UpdateValues()
    {
        if (Data == null) return;
        // Old rows are cleared before the early returns, so a hidden block keeps no stale rows.
        CleanChilds();

        var researchType = Data.ResearchType;
        var researchData = ResearchManager.FindResearchQueueByType(researchType);
        if (researchData != null)
        {
            Visible = false;
            return;
        }
        var level = DataHelper.GetUserResearchLevel(researchType);

        var conditions = DataHelper.GetUpgradeProblems(researchType, level + 1);

        if (conditions == null || conditions.Requirements.Count == 0)
        {
            Visible = false;
            return;
        }

        RequirementsText = Language.Researches_Dialog.RequirementsForResearch;

        FillRequirements(conditions);
        Visible = true;
    }
}
