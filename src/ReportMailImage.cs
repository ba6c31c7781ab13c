/*
 * Picks the header picture and caption of a mail report from the mail kind, the battle kind and
 * the battle outcome. CreateControls first splits alliance messages from personal mail. It then
 * branches on the message or mail type and, for battles, on the battle type. Each branch sets Text
 * and a bundle name. A final step loads GetImagePath plus that name plus ".unity3d" into
 * IconProperty, and skips this when no name was chosen. Harvest mail also asks IsGoldLocation
 * whether the user's location is a gold location.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportMailImage : ReportMailBattleBlock
{
    private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public ReportMailImage()
        : base("Image")
    {
    }

    public Property<Texture2D> IconProperty => _privateIconProperty;

    public Texture2D Icon
    {
        get
        {
            return IconProperty.GetValue();
        }

        set
        {
            IconProperty.SetValue((Texture2D)value);
        }
    }

    public Property<string> TextProperty => _privateTextProperty;

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }

        set
        {
            TextProperty.SetValue((string)value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        string imageName = string.Empty;
        // Counts as a success when the mail carries no battle at all, so reports without battle
        // data take the success texts and images.
        bool flag = Mail.Battle == null || Mail.Battle.ResultType == BattleResultType.Success;
        if (Mail.IsAlliance)
        {
            switch (Mail.AllianceType)
            {
                // Attacked and assaulted alliance messages cover the attacking side; battle types
                // with no case here leave Text unset and imageName empty, so no icon is loaded.
                case MessageType.PlayerAttacked:
                case MessageType.PlayerAssaulted:
                    switch (Battle.Type)
                    {
                        case BattleMailType.Attack:
                            // A successful attack, for example, gives Success text and the
                            // attack_success bundle, and a failed one gives Fail and
                            // attack_failed.
                            Text = flag ? Language.ReportsMoreDetailed_Dialogs.Success : Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = (flag ? "attack_success" : "attack_failed");
                            break;
                        case BattleMailType.Spy:
                            Text = (flag ? Language.Mail_Dialog.SuccessfulEspionage : Language.Mail_Dialog.UnsuccessfulEspionage);
                            imageName = (flag ? "spy_success" : "spy_failed");
                            break;
                        case BattleMailType.Raid:
                            Text = flag ? Language.ReportsMoreDetailed_Dialogs.Success : Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = (flag ? "assault_success" : "assault_failed");
                            break;
                        case BattleMailType.TakeOver:
                            Text = flag ? Language.ReportsMoreDetailed_Dialogs.Success : Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = (flag ? "defence_success" : "defence_failed");
                            break;
                    }

                    break;
                // For defended messages a failed Defense still uses the generic Fail text, and
                // SpyDefense with flag true means the enemy spy was detected.
                case MessageType.PlayerDefended:
                case MessageType.PlayerAssaultDefended:
                    switch (Battle.Type)
                    {
                        // Defense only appears under the defended alliance messages, while Attack
                        // and Spy only appear under attacked ones.
                        case BattleMailType.Defense:
                            Text = flag ? Language.Mail_Dialog.SuccessfulDefense : Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = (flag ? "defence_success" : "defence_failed");
                            break;
                        case BattleMailType.SpyDefense:
                            Text = (flag ? Language.Mail_Dialog.ClansBattleSpyDetected : Language.Mail_Dialog.EnemySuccessfullyConductedEspionage);
                            imageName = (flag ? "spy_success" : "spy_failed");
                            break;
                        case BattleMailType.Raid:
                            Text = flag ? Language.ReportsMoreDetailed_Dialogs.Success : Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = (flag ? "assault_success" : "assault_failed");
                            break;
                        case BattleMailType.TakeOver:
                            Text = flag ? Language.ReportsMoreDetailed_Dialogs.Success : Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = (flag ? "defence_success" : "defence_failed");
                            break;
                    }

                    break;
            }
        }
        else
        {
            switch (Mail.Type)
            {
                case MailType.Battle:
                    switch (Battle.Type)
                    {
                        case BattleMailType.Attack:
                            Text = flag ? Language.ReportsMoreDetailed_Dialogs.Success : Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = (flag ? "attack_success" : "attack_failed");
                            break;
                        case BattleMailType.Defense:
                            Text = flag ? Language.Mail_Dialog.SuccessfulDefense : Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = (flag ? "defence_success" : "defence_failed");
                            break;
                        case BattleMailType.Spy:
                            Text = (flag ? Language.Mail_Dialog.SuccessfulEspionage : Language.Mail_Dialog.UnsuccessfulEspionage);
                            imageName = (flag ? "spy_success" : "spy_failed");
                            break;
                        case BattleMailType.SpyDefense:
                            Text = (flag ? Language.Mail_Dialog.YouExposedEspionage : Language.Mail_Dialog.EnemySuccessfullyConductedEspionage);
                            imageName = (flag ? "spy_success" : "spy_failed");
                            break;
                        // Loot ignores flag and always shows the success header.
                        case BattleMailType.Loot:
                            Text = Language.Mail_Dialog.SuccessfulCollectionOfResources;
                            imageName = "loot_success";
                            break;
                        case BattleMailType.Raid:
                            Text = flag ? Language.ReportsMoreDetailed_Dialogs.Success : Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = (flag ? "assault_success" : "assault_failed");
                            break;
                        case BattleMailType.TakeOver:
                            Text = flag ? Language.ReportsMoreDetailed_Dialogs.Success : Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = (flag ? "defence_success" : "defence_failed");
                            break;
                    }

                    break;
                case MailType.Reinforce:
                    {
                        var reinforce = Mail.Reinforce;
                        // Without reinforcement data the method returns before the image step, so
                        // the header gets neither text nor icon.
                        if (reinforce == null)
                        {
                            return;
                        }

                        // The Show direction means troops arrived; every other direction is shown
                        // as the reinforcements leaving.
                        Text = reinforce.Direction == ReinforceDirection.Show ? Language.Mail_Dialog.ArrivedReinforcements : Language.Mail_Dialog.YouHaveBeenLeftByReinforcements;
                        imageName = ((reinforce.Direction == ReinforceDirection.Show) ? "reinforcement_come" : "reinforcement_withdraw");
                        break;
                    }

                // Attack, assault and espionage mails that are not battle mails always show the
                // unsuccessful header.
                case MailType.Attack:
                    Text = Language.Mail_Dialog.UnsuccessfulAttack;
                    imageName = "attack_failed";
                    break;
                case MailType.Assault:
                    Text = Language.Mail_Dialog.UnsuccessfulOnslaught;
                    imageName = "assault_failed";
                    break;
                case MailType.Espionage:
                    Text = Language.Mail_Dialog.UnsuccessfulEspionage;
                    imageName = "spy_failed";
                    break;
                case MailType.Harvest:
                    // The failed gold header needs all three conditions: a gold location, zero
                    // gold and a completed march; any harvest that misses one of them is shown as
                    // a successful collection.
                    if (IsGoldLocation() && Mail.Loot.Gold == 0 && Mail.Loot.MarchCompleted)
                    {
                        Text = Language.Mail_Dialog.UnsuccessfulGoldHarvest;
                        imageName = "loot_failed";
                    }
                    else
                    {
                        Text = Language.Mail_Dialog.SuccessfulCollectionOfResources;
                        imageName = "loot_success";
                    }

                    break;
                case MailType.ResourceDelivery:
                    Text = Language.Mail_Dialog.ResourcesReceived;
                    imageName = "resources_come";
                    break;
                case MailType.MonsterAttack:
                    {
                        // Damage as a percent of the monster's maximum health, rounded up and
                        // capped at 100 below, so damage above maximum health still reads as 100.
                        double num = Math.Ceiling(Monster.Damage / Monster.DictionaryInfo.MaxHealth * 100.0);
                        if (num > 100.0)
                        {
                            num = 100.0;
                        }

                        // Only a zero percentage counts as a failed attack; any nonzero percentage
                        // shows the monster success image.
                        if (num == 0.0)
                        {
                            Text = Language.ReportsMoreDetailed_Dialogs.Fail;
                            imageName = "attack_failed";
                        }
                        else
                        {
                            // The mail's own monster health minus damage picks the text: health
                            // left over gives Success, and none left gives the invaders destroyed
                            // text.
                            Text = ((!(Mail.Monster.MonsterHealth - Mail.Monster.Damage > 0.0)) ? Language.InvadersReport_Dialog.InvadersDestroyed : Language.ReportsMoreDetailed_Dialogs.Success);
                            imageName = "attack_monster_success";
                        }

                        break;
                    }

                case MailType.ChallengeAttack:
                    Text = Language.ReportsMoreDetailed_Dialogs.Fail;
                    imageName = "attack_failed";
                    break;
                // Case order has no effect on matching in C#, so CampAttack below is still
                // reached; unknown mail types show their type name and load no image.
                default:
                    Text = "UNKNOWN: " + Mail.Type;
                    imageName = string.Empty;
                    break;
                case MailType.CampAttack:
                    Text = Language.ReportsMoreDetailed_Dialogs.Fail;
                    imageName = "attack_failed";
                    break;
            }
        }

        // An empty name, left by the default case or by unmatched battle types, skips the load so
        // no broken path is requested.
        if (!string.IsNullOrEmpty(imageName))
        {
            // For example attack_success becomes resources/mail_headers/attack_success.unity3d
            // with the default GetImagePath.
            SetImage(IconProperty, GetImagePath() + imageName + ".unity3d");
        }
    }

    /// <summary>
    /// Folder prefix for the header bundles; subclasses can override it to load from another
    /// folder.
    /// </summary>
    protected virtual string GetImagePath()
    {
        return "resources/mail_headers/";
    }

    private bool IsGoldLocation()
    {
        // Guards on the mail type so only harvest mail reads the user's location; every other
        // mail, and a null mail, answers false.
        if (Mail != null && Mail.Type == MailType.Harvest)
        {
            return DataHelper.IsGoldLocation(Mail.User.Location.Type);
        }

        return false;
    }
}
