/*
 * Lays out a monster's trophy presents in centered rows under a Trophies caption. Each present
 * becomes a ReportPresentItem resolved from the container, and a new row starts after every five
 * items.
 */
using Data;
using UnityEngine;

public class ReportMailMonsterPresents : ReportMailBattleBlock
{
    public override Transform ContentTransform => Instance.transform.Find("content");

    public override Point PreferableSize
    {
        get
        {
            // Zeroing both parameters means this block reserves no room for a message or extra
            // padding before the base size is computed.
            _preferableSizeController.SetParameter("messageHeight", 0);
            _preferableSizeController.SetParameter("additionalHeight", 0);
            return base.PreferableSize;
        }
    }

    public ReportMailMonsterPresents(string prefab = "ResourceGain")
        : base(prefab)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        ActionText = Language.ReportsMoreDetailed_Dialogs.Trophies;
        ArrayData<PresentData> presents = Monster.Presents;
        int num = 0;
        // The first row is created before the loop, so even an empty present list leaves one empty
        // row.
        HorizontalLayout horizontalLayout = CreateLine();
        for (int i = 0; i < presents.Count; i++)
        {
            // With 12 presents the rows hold 5, 5 and 2.
            if (num >= 5)
            {
                horizontalLayout = CreateLine();
                num = 0;
            }

            horizontalLayout.AddChild(IoCSetup.Resolve<ReportPresentItem>(presents[i]));
            num++;
        }
    }

    private HorizontalLayout CreateLine()
    {
        HorizontalLayout horizontalLayout = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
        AddChild(horizontalLayout);
        return horizontalLayout;
    }
}
