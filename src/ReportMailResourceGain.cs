/*
 * Shows the resources and presents a mail reports, two cells to a row. CreateControls takes the
 * resource map from the battle or from the harvest loot and turns each entry into a
 * ReportMailResourceGainItem. Each amount gets a sign chosen by battle type and result. Harvest
 * presents then continue filling the last row, and the last row is padded. PreferableSize moves
 * the content below the message when a gold harvest yields no gold and reports the extra height.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportMailResourceGain : ReportMailBattleBlock
{
    private readonly EZData.Property<bool> _privateShowMessageProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();

    public Property<bool> ShowMessageProperty => _privateShowMessageProperty;

    public bool ShowMessage
    {
        get
        {
            return ShowMessageProperty.GetValue();
        }

        set
        {
            ShowMessageProperty.SetValue((bool)value);
        }
    }

    public Property<string> MessageProperty => _privateMessageProperty;

    public string Message
    {
        get
        {
            return MessageProperty.GetValue();
        }

        set
        {
            MessageProperty.SetValue((string)value);
        }
    }

    public override Transform ContentTransform => Instance.transform.Find("content");

    public override Point PreferableSize
    {
        get
        {
            // Each read of this property also moves the content transform, so it reruns whenever
            // the size is asked for.
            int num = 0;

            // ReSharper disable PossibleNullReferenceException
            if (Mail.Type == MailType.Harvest && DataHelper.IsGoldLocation(Mail.User.Location.Type) && Mail.Loot.Gold == 0)
            {
                Transform messageTransform = Instance.transform.Find("Message");
                UILabel messageLabel = messageTransform.GetComponent<UILabel>();
                // The label's measured height pushes the content down; with a label 40 tall and
                // the default offset of 75, content y becomes -115.
                num = Mathf.RoundToInt(messageLabel.localSize.y);
                Vector3 localPosition = ContentTransform.localPosition;
                localPosition.y = -GetGoldOffset() - num;
                ContentTransform.localPosition = localPosition;
            }

            // ReSharper restore PossibleNullReferenceException
            _preferableSizeController.SetParameter("messageHeight", num);
            _preferableSizeController.SetParameter("additionalHeight", 10);
            return base.PreferableSize;
        }
    }

    public ReportMailResourceGain()
        : base("ResourceGain")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        DynamicControl dynamicControl = null;
        Dictionary<ResourceType, long> dictionary;
        ArrayData<PresentData> presents = null;
        // Alliance and battle mails read Battle; on a failed Defense or TakeOver the amounts are
        // losses, while Spy results are labeled Results.
        if (Mail.IsAlliance || Mail.Type == MailType.Battle)
        {
            if ((Battle.Type == BattleMailType.Defense || Battle.Type == BattleMailType.TakeOver) && Battle.ResultType == BattleResultType.Fail)
            {
                ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;
            }
            else
            {
                ActionText = ((Battle.Type == BattleMailType.Spy) ? Language.ReportsMoreDetailed_Dialogs.Results : Language.ReportsMoreDetailed_Dialogs.Trophies);
            }

            dictionary = Battle.Resources.Resources;
        }
        else if (Mail.Type == MailType.Harvest)
        {
            ActionText = Language.ReportsMoreDetailed_Dialogs.Trophies;
            // Harvest loot may carry no resource map, and then the gold-only row below is used.
            dictionary = ((Loot.Resources == null) ? null : Loot.Resources.Resources);
            presents = Loot.Attacker.Presents;
            if (DataHelper.IsGoldLocation(Mail.User.Location.Type) && Mail.Loot.Gold == 0 && Mail.Loot.MarchCompleted)
            {
                Message = Language.MailMoreDetailed_Dialogs.YourArmyNotEnoughToHarvestGold;
                ShowMessage = true;
            }
        }
        else
        {
            CoreBase.LogWarning("Unknown mail type " + Mail.Type);
            return;
        }

        if (dictionary != null)
        {
            foreach (var current in dictionary)
            {
                // A row holds two cells, so a new row starts when there is none yet or the current
                // one is full; five entries give rows of 2, 2 and 1.
                if (dynamicControl == null || dynamicControl.ChildCount >= 2)
                {
                    dynamicControl = CreateHorizontalLayout();
                }

                string text = Helper.FormatNumberWithSeparator(current.Value);
                string text2 = text;
                // With battle data, nonzero amounts get "+" for Attack, Loot and Raid and "-" for
                // failed Defense or TakeOver; all other cases, and zero amounts, stay unsigned.
                if (Battle != null)
                {
                    if (current.Value != 0)
                    {
                        switch (Battle.Type)
                        {
                            case BattleMailType.Attack:
                            case BattleMailType.Loot:
                            case BattleMailType.Raid:
                                text2 = "+" + text;
                                break;
                            case BattleMailType.Defense:
                            case BattleMailType.TakeOver:
                                if (Battle.ResultType == BattleResultType.Fail)
                                {
                                    text2 = "-" + text;
                                }

                                break;
                        }
                    }
                }
                else
                {
                    // Without battle data, as in harvests, every amount, zero included, gets "+".
                    text2 = "+" + text;
                }

                ReportMailResourceGainItem child = IoCSetup.Resolve<ReportMailResourceGainItem>(current.Key, text2);
                dynamicControl.AddChild(child);
            }
        }
        else if (Mail.Type == MailType.Harvest && DataHelper.IsGoldLocation(Mail.User.Location.Type))
        {
            // With no resource map at a gold location the row shows only gold, under
            // ResourceType.Undefined, followed by the AddEmptyItemForGold hook.
            dynamicControl = CreateHorizontalLayout();
            string text3 = "+" + Helper.FormatNumberWithSeparator(Loot.Gold);
            ReportMailResourceGainItem child2 = IoCSetup.Resolve<ReportMailResourceGainItem>(ResourceType.Undefined, text3);
            dynamicControl.AddChild(child2);
            AddEmptyItemForGold(dynamicControl);
        }

        if (presents != null)
        {
            // Presents share the rows with the resources, so a present can fill the second slot of
            // the last resource row.
            for (int i = 0; i < presents.Count; i++)
            {
                if (dynamicControl == null || dynamicControl.ChildCount >= 2)
                {
                    dynamicControl = CreateHorizontalLayout();
                }

                ReportMailGainItem child3 = IoCSetup.Resolve<ReportMailGainItem>(presents[i]);
                dynamicControl.AddChild(child3);
            }
        }

        // Pads a last row that holds one cell, then Update applies the finished layout.
        AddBottomSpacing(dynamicControl);
        Update();
    }

    protected virtual void AddBottomSpacing(DynamicControl h)
    {
        // A null row (nothing was added) or a full row is left as it is.
        if (h != null && h.ChildCount < 2)
        {
            h.AddChild(new SpacingControl(0, 2));
        }
    }

    protected virtual DynamicControl CreateHorizontalLayout()
    {
        return AddChild(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));
    }

    /// <summary>
    /// Does nothing here; subclasses can add a filler cell beside the single gold item.
    /// </summary>
    protected virtual void AddEmptyItemForGold(DynamicControl h)
    {
    }

    protected virtual void AddHorizontalSpacing(DynamicControl l)
    {
    }

    /// <summary>
    /// Vertical gap above the content when a gold harvest message is shown; PreferableSize
    /// subtracts it together with the label height.
    /// </summary>
    protected virtual int GetGoldOffset()
    {
        return 75;
    }
}
