/*
 * Renders the resources gained from a present mail as a grid of items. CreateControls reads the
 * mail's resource dictionary and adds one ReportPresentItem per entry into horizontal layouts,
 * starting a new row once the current one holds three. Any other mail type logs a warning and
 * leaves the block without rows.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using p = Braredex.Vikings.Server.API;

public class ReportMailResourcesCome : ReportMailBattleBlock
{
    /// <summary>
    /// This is the maximum number of items per row. For example, 7 resources are laid out as rows
    /// of 3, 3 and 1.
    /// </summary>
    private int _linesCount = 3;

    public ReportMailResourcesCome(string prefab = "ResourceGain") : base(prefab) { }

    public override Transform ContentTransform
    {
        get { return Instance.transform.Find("content"); }
    }

    public override Point PreferableSize
    {
        get
        {
            // Both height parameters are zeroed before the base computes the size, so the result
            // includes no message or extra height.
            _preferableSizeController.SetParameter("messageHeight", 0);
            _preferableSizeController.SetParameter("additionalHeight", 0);

            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Dictionary<ResourceType, long> resources;

        if (Mail.Type == p.MailType.Present)
        {
            ActionText = Language.ReportsMoreDetailed_Dialogs.Gained;
            resources = Resources.Resources.Resources;
        }
        else
        {
            CoreBase.LogWarning("Wrong mail type " + Mail.Type);

            // The early return comes before any row is created, so a wrong mail type leaves the
            // content empty.
            return;
        }

        // The counter i tracks items in the current row. A new row is made only when another item
        // needs it, so there is never an empty trailing row. An empty dictionary still yields one
        // empty row from the line below.
        int i = 0;
        var horizontalLayout = CreateLine();
        foreach (var item in resources)
        {
            if (i >= _linesCount)
            {
                horizontalLayout = CreateLine();
                i = 0;
            }

            // Each item is resolved through IoCSetup with the resource key and its amount.
            horizontalLayout.AddChild(IoCSetup.Resolve<ReportPresentItem>(item.Key, item.Value));
            ++i;
        }
    }

    /// <summary>
    /// Each new layout is appended as a child, so rows appear in the order they are created.
    /// </summary>
    private HorizontalLayout CreateLine()
    {
        var horizontalLayout = new HorizontalLayout();
        AddChild(horizontalLayout);

        return horizontalLayout;
    }
}
