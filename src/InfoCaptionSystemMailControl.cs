/*
 * Adds a caption to the info block of a system mail and fills caption and info by subtype. A
 * dignity mail lists its boosts one per line, a support reply shows its title and message, and
 * other subtypes get placeholder texts.
 */
using System;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class InfoCaptionSystemMailControl : InfoSystemMailControl
{
    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

    public EZData.Property<string> CaptionProperty
    {
        get
        {
            return _privateCaptionProperty;
        }
    }

    public string Caption
    {
        get
        {
            return CaptionProperty.GetValue();
        }
        set
        {
            CaptionProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Prefix for boost types in the listed group; it is virtual so that a subclass can change its
    /// color.
    /// </summary>
    protected virtual string NegativeSignColor
    {
        get
        {
            return "[8D0802]-";
        }
    }

    /// <summary>
    /// A null or empty prefab name falls back to InfoCaptionBlock.
    /// </summary>
    public InfoCaptionSystemMailControl(string prefabname) : base(string.IsNullOrEmpty(prefabname) ? "InfoCaptionBlock" : prefabname)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        switch (System.SubType)
        {
            case SystemMailType.Dignity:

                Caption = Language.MailMoreDetailed_Dialogs.ReputeProperties;
                int count = 0;
                foreach (var boost in CoreBase.Game.Dictionary.Dignities[Mail.System.DignityId].Boosts)
                {
                    // The counter only keeps a newline from being added before the first boost, so
                    // three boosts give three lines with two separators.
                    if (count != 0)
                        Info += "\n";
                    Info += FormatBoostValue(boost.Value);
                    count++;
                }

                break;

            case SystemMailType.SupportRepy:
                Caption = System.Title;
                Info = "[838181]" + System.MessageText + "[-]";
                break;

            default:
                Caption = "@Caption@";
                Info = "@Info@";
                break;
        }
    }

    private string FormatBoostValue(VipLevelBoostData boost)
    {
        var minusColorBoost = new List<BoostType>
        {
            BoostType.RunestoneEnergyIncrease, BoostType.Cyclops, BoostType.RawResourcesBarrelSise,
            BoostType.ProducedResourcesBarrelSise, BoostType.HourlyRawResources_Farm,
            BoostType.HourlyProducedResources_Farm, BoostType.Resourses_Craft_Island,
            BoostType.Resourses_Craft_Ornament
        };
        // Listed boost types get NegativeSignColor and all others a '+' prefix. The localized
        // description for the type is a format string whose {0} receives the signed percent. The
        // prefix opens a color tag, which the '[-]' after the percent closes.
        string colorSign = minusColorBoost.Contains(boost.BoostType) ? NegativeSignColor : "[3c4a14]+";
        return
            string.Format(
                "[461e1a]" + (string)Language.Boosts.BoostsDescription[(int)boost.BoostType] + "[-]",
                string.Format("{0}{1}[-]", colorSign, Helper.FormatPercent(boost.BoostValue.ToString()))
            );
    }
}
