/*
 * Turns one server popup event into display text. The constructor reads the type id "t" and takes
 * the localized template for it, wrapped in the main color. A switch on PopupMessageType then
 * fills the template's placeholders from payload fields and localization tables. Most cases go
 * through the DumbReplacer overloads, which wrap each value in _bbcode color tags and swap in a
 * fixed error message if formatting throws. Other cases call string.Format directly or rebuild the
 * text. A few cases also collect presents or choose a sound name, and the public fields hold the
 * finished result once construction ends.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
    public class PopupEventData
    {
        /// <summary>
        /// Read from "t" and used three ways: cast to PopupMessageType for the switch, used as an
        /// index into Language.Message.Notifications, and appended to the fallback error texts.
        /// </summary>
        public readonly int NotificationTypeID;
        /// <summary>
        /// Holds the main-colored template after the lookup, and the case that matches the type
        /// formats its placeholders into it. Types with an empty case, or with no case, keep the
        /// template with its placeholders unfilled.
        /// </summary>
        public string NotificationText;
        /// <summary>
        /// Filled only by the PresentsSent case and left empty for every other type.
        /// </summary>
        public List<PresentData> NotificationPresents;
        /// <summary>
        /// Set only by PresentsSent, and true only when the "prs" array has at least one entry.
        /// </summary>
        public bool isPresentsInclude;
        /// <summary>
        /// Stays empty unless a case names a sound. MaterialGet, NewSetArmorRecipe, LazarethCure,
        /// and BoostStart or BoostComplete with bid 65 set one.
        /// </summary>
        public string sound;

        public PopupEventData(SocketEventData data)
        {
            // These fields are set before any parsing, so a case that never touches them leaves
            // empty values instead of null.
            NotificationText = string.Empty;
            NotificationPresents = new List<PresentData>();
            sound = string.Empty;

            NotificationTypeID = data.GetInt("t");
            // The placeholders ({0}, {1}, ...) survive the color wrapping, so the DumbReplacer
            // calls below can still format into this string.
            NotificationText = SetTextWithMainColor(Language.Message.Notifications[NotificationTypeID].Value);
            CoreBase.Log(((PopupMessageType)NotificationTypeID).ToString());

            // Every branch reads its ids with GetInt, which returns 0 for a missing key, so an
            // absent field looks up entry 0 rather than failing at the read.
            switch ((PopupMessageType)NotificationTypeID)
            {
                // An empty building name still goes through formatting: the text "Notify error
                // <type id>" fills {0}, so a broken popup shows which type failed.
                case PopupMessageType.NotifyBuilding:
                    var bldName = DataHelper.GetBuildingName(data.GetInt("bid"));
                    if (string.IsNullOrEmpty(bldName))
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(bldName, GetItemColor());
                    }
                    break;
                // The level "l" is passed as a string. The two-value DumbReplacer reformats it
                // with a separator when it parses as an int.
                case PopupMessageType.NotifyResearch:
                    if (Language.Researches.Name[data.GetInt("rid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Researches.Name[data.GetInt("rid")].Value, data.GetString("l"), GetItemColor(), GetItemColor());
                    }
                    break;
                case PopupMessageType.NotifyItemProbability:
                    if (Language.Items.Name[data.GetInt("iid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Items.Name[data.GetInt("iid")].Value, data.GetString("c"), GetItemColor(), GetItemColor());
                    }
                    break;
                // The count is formatted with Helper.FormatNumberWithSeparator before DumbReplacer
                // receives it.
                case PopupMessageType.NotifyUnits:
                    var unitName = DataHelper.GetUnitName((UnitId)data.GetInt("uid"));
                    if (string.IsNullOrEmpty(unitName))
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(unitName, Helper.FormatNumberWithSeparator(data.GetInt("c"), ","), GetItemColor(), GetItemColor());
                    }
                    break;
                case PopupMessageType.NotifyUpgradeProbability:
                    bldName = DataHelper.GetBuildingName(data.GetInt("bid"));
                    if (string.IsNullOrEmpty(bldName))
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(bldName, data.GetString("bl"), GetItemColor(), GetItemColor());
                    }
                    break;
                // The "bid" field is inserted as raw text here, with no building lookup.
                case PopupMessageType.FacebookWelcome:
                    DumbReplacer(data.GetString("bid"), GetItemColor());
                    break;
                case PopupMessageType.GeneralTrainingObtained:
                    break;
                case PopupMessageType.GeneralTrainingCanceled:
                    break;
                // Each element of "prs" becomes one PresentData, in array order. The template text
                // is left unformatted.
                case PopupMessageType.PresentsSent:
                    JSONArray ja = data.GetArray("prs");
                    isPresentsInclude = ja.Count > 0;
                    foreach (JSONNode node in ja)
                    {
                        NotificationPresents.Add(new PresentData(node));
                    }
                    break;
                // The class id "cid" chooses both the material type label and its color, so the
                // second placeholder is colored by rarity while the name and count use the item
                // color.
                case PopupMessageType.MaterialGet:
                    if (Language.Materials.Name[data.GetInt("mid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Materials.Name[data.GetInt("mid")].Value,
                                     (string)Language.Forge_Dialog.Material_Types[data.GetInt("cid")],
                                     data.GetString("c"),
                                     GetItemColor(),
                                     GetColorByItemClass((MaterialClassType)data.GetInt("cid")),
                                     GetItemColor());
                        sound = "thing_create_end";
                    }
                    break;
                // Both the armor and the material name are checked for null; the Material_Types
                // entry for "cid" is used without a check.
                case PopupMessageType.NewArmorRecipe:
                    if (Language.Armors.Armors_Name[data.GetInt("aid")] == null || Language.Materials.Name[data.GetInt("mid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Armors.Armors_Name[data.GetInt("aid")].Value,
                            Language.Materials.Name[data.GetInt("mid")].Value,
                            (string)Language.Forge_Dialog.Material_Types[data.GetInt("cid")],
                            GetItemColor(),
                            GetItemColor(),
                            GetColorByItemClass((MaterialClassType)data.GetInt("cid")));
                    }
                    break;
                // The class comes from "qid" here, not "cid", and it sets both the type label and
                // its color.
                case PopupMessageType.NewSetArmorRecipe:
                    if (Language.Armors.Armors_Name[data.GetInt("aid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Armors.Armors_Name[data.GetInt("aid")].Value,
                            (string)Language.Forge_Dialog.Material_Types[data.GetInt("qid")],
                            GetItemColor(),
                            GetColorByItemClass((MaterialClassType)data.GetInt("qid")));
                        sound = "thing_create_end";
                    }
                    break;
                case PopupMessageType.AllianceJoined:
                    break;
                // The empty second value fails int.TryParse and stays empty, so {1} receives only
                // the color tags around an empty string.
                case PopupMessageType.FriendAdded:
                    DumbReplacer(data.GetString("fn"), string.Empty, GetItemColor(), GetItemColor());
                    break;
                case PopupMessageType.FriendRemoved:
                    break;
                case PopupMessageType.FriendInvited:
                    DumbReplacer(data.GetString("fn"), GetItemColor());
                    break;
                case PopupMessageType.RecruitmentCanceled:
                    DumbReplacer(data.GetString("n"), GetItemColor());
                    break;
                case PopupMessageType.FriendRejected:
                    DumbReplacer(data.GetString("fn"), GetItemColor());
                    break;
                // The name comes from the current user's alliance, not from the payload.
                case PopupMessageType.AllianceReject:
                    DumbReplacer(CoreBase.Game.User.Alliance.Name, GetItemColor());
                    break;
                case PopupMessageType.UserAllianceReject:
                    DumbReplacer(data.GetString("an"), GetItemColor());
                    break;
                case PopupMessageType.NonFriendAdded:
                    DumbReplacer(data.GetString("fn"), GetItemColor());
                    break;
                case PopupMessageType.UserConfirmed:
                    break;
                case PopupMessageType.UserRejected:
                    break;
                // "rid" indexes the alliance position names, and the localized position fills {0}.
                case PopupMessageType.AllianceResignationAccepted:
                    if (Language.Alliance_PlayerIn_Dialog.Positions[data.GetInt("rid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Alliance_PlayerIn_Dialog.Positions[data.GetInt("rid")].Value, GetItemColor());
                    }
                    break;
                case PopupMessageType.AllianceLeave:
                    break;
                case PopupMessageType.NotifyAutoUsingPremabled:
                    break;
                case PopupMessageType.NotifyAutoUsingPremableFailed:
                    break;
                case PopupMessageType.SkillUp:
                    if (Language.Hero_Skills.Name[data.GetInt("sid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Hero_Skills.Name[data.GetInt("sid")].Value, data.GetString("l"), GetItemColor(), GetItemColor());
                    }
                    break;
                case PopupMessageType.SkillsUpdated:
                    break;
                // The same "bid" picks both the boost name and, for 65, the start sound; other
                // boost ids leave sound empty.
                case PopupMessageType.BoostStart:
                    if (Language.Boosts.BoostsName[data.GetInt("bid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Boosts.BoostsName[data.GetInt("bid")], GetItemColor());

                        if (data.GetInt("bid") == 65) // 65 bid is city skin
                        {
                            sound = "active_city_skin";
                        }
                    }
                    break;
                // Mirrors BoostStart but sets the completion sound for bid 65.
                case PopupMessageType.BoostComplete:
                    if (Language.Boosts.BoostsName[data.GetInt("bid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Boosts.BoostsName[data.GetInt("bid")], GetItemColor());

                        if (data.GetInt("bid") == 65) // 65 bid is city skin
                        {
                            sound = "complete_city_skin";
                        }
                    }
                    break;
                // An empty quest name from DataHelper.GetQuestName leads to the "Notify error"
                // text, the same as the building cases.
                case PopupMessageType.MissionComplete:
                    string miss = DataHelper.GetQuestName(data.GetInt("qid"));
                    if (string.IsNullOrEmpty(miss))
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(miss, GetItemColor());
                    }
                    break;
                case PopupMessageType.UserReputationSent:
                    DumbReplacer(data.GetString("mid"), GetItemColor());
                    break;
                case PopupMessageType.CitadelReportWinStart:
                    break;
                case PopupMessageType.AllianceWarInvitation:
                    // Reads the nested "usr" / "fn" node straight from Data, bypassing the key
                    // checks in GetString. The name is inserted with no color tags.
                    NotificationText = string.Format(NotificationText, data.Data["usr"]["fn"].ToString());
                    break;
                case PopupMessageType.AllianceWarInvitationOwner:
                    break;
                case PopupMessageType.AllianceResigned:
                    // Like AllianceReject, the name comes from the current user's alliance.
                    DumbReplacer(CoreBase.Game.User.Alliance.Name, GetItemColor());
                    break;
                case PopupMessageType.RecruitmentSent:
                    var userName = data.GetString("fn");
                    DumbReplacer(userName, GetItemColor());
                    break;
                case PopupMessageType.BuyFromExchangeSuccess:
                    if (Language.Items.Name[data.GetInt("iid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Items.Name[data.GetInt("iid")], GetItemColor());
                    }
                    break;
                case PopupMessageType.GetUpgradePriceProbability:
                    break;
                case PopupMessageType.BonusCityResourcesReady:
                    bldName = DataHelper.GetBuildingName(data.GetInt("bid"));
                    if (string.IsNullOrEmpty(bldName))
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(bldName, GetItemColor());
                    }
                    break;
                case PopupMessageType.AlliancePostChanged:
                    break;
                case PopupMessageType.AllianceLevelUp:
                    break;
                case PopupMessageType.NotifyAvatarChanged:
                    DumbReplacer(data.GetString("an"), GetItemColor());
                    break;
                case PopupMessageType.EventEnding:
                    break;
                case PopupMessageType.EventEnd:
                    break;
                case PopupMessageType.NotifyFacebookPermission:
                    DumbReplacer(data.GetString("fn"), GetItemColor());
                    break;
                case PopupMessageType.NotifyFacebookPermissionLimit:
                    DumbReplacer(data.GetString("fn"), GetItemColor());
                    break;
                // Scans every caption in "cap", so if several match
                // LanguageInitializer.currentLang the last one wins. With no match, "NO
                // LOCALIZATION" is shown.
                case PopupMessageType.NotifyPinAchievement:
                    string text = "NO LOCALIZATION";
                    foreach (JSONNode item in data.GetArray("cap"))
                    {
                        if (item["l"].Value == LanguageInitializer.currentLang)
                            text = item["t"];
                    }
                    DumbReplacer(text, GetItemColor());
                    break;
                case PopupMessageType.NotifyUnpinAchievement:
                    text = "NO LOCALIZATION";
                    foreach (JSONNode item in data.GetArray("cap"))
                    {
                        if (item["l"].Value == LanguageInitializer.currentLang)
                            text = item["t"];
                    }
                    DumbReplacer(text, GetItemColor());
                    break;
                // Picks the finished competition with the latest FinishTime among those that are
                // KingOfTheHill, CityWar or flagged IsKingdom. Example: finished KingOfTheHill at
                // T1 and finished CityWar at T2 > T1 gives the CityWar caption. The strict > keeps
                // the first one seen on a tie.
                case PopupMessageType.CompetitionStart:
                case PopupMessageType.CompetitionEndRewards:
                    CompetitionData compData = null;
                    var competitions = CoreBase.Game.User.Competitions;
                    var lastsCompetitionTime = System.DateTime.MinValue;
                    foreach (var comp in competitions)
                    {
                        if (comp.Value.CompetitionStatus != Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Finished)
                            continue;

                        if (comp.Value.CompetitionsType != Braredex.Vikings.Server.API.Dictionary.CompetitionsType.KingOfTheHill 
                            && comp.Value.CompetitionsType != Braredex.Vikings.Server.API.Dictionary.CompetitionsType.CityWar
                            && !comp.Value.IsKingdom)
                            continue;

                        if (comp.Value.FinishTime > lastsCompetitionTime)
                        {
                            compData = comp.Value;
                            lastsCompetitionTime = comp.Value.FinishTime;
                        }
                    }

                    // When no competition qualifies, the text keeps its unfilled placeholders.
                    if (compData != null)
                    {
                        text = compData.GetCaption();
                        DumbReplacer(text, GetItemColor());
                    }
                    break;
                case PopupMessageType.MarketLot:
                    if (Language.Items.Name[data.GetInt("iid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Items.Name[data.GetInt("iid")].Value, data.GetString("c"), GetItemColor(), GetItemColor());
                    }                    
                    break;
                case PopupMessageType.MarketLotNew:
                    // Both prices are already formatted by FormatAwardValueWithSeparator, so
                    // skipTryParse is true to keep the second value from being parsed and
                    // reformatted as an int.
                    DumbReplacer(Helper.FormatAwardValueWithSeparator(data.GetFloat("p")), Helper.FormatAwardValueWithSeparator(data.GetFloat("p2")), GetItemColor(), GetItemColor(), true);
                    break;
                case PopupMessageType.NotifyUnitsBufTraining:
                    unitName = DataHelper.GetUnitName((UnitId)data.GetInt("uid"));
                    if (string.IsNullOrEmpty(unitName))
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(unitName, Helper.FormatNumberWithSeparator(data.GetInt("c"), ","), GetItemColor(), GetItemColor());
                    }
                    break;
                case PopupMessageType.MarketLotForItems:
                    if (Language.Items.Name[data.GetInt("iid")] == null)
                    {
                        DumbReplacer("Notify error " + NotificationTypeID, GetItemColor());
                    }
                    else
                    {
                        DumbReplacer(Language.Items.Name[data.GetInt("iid")].Value, data.GetString("c"), GetItemColor(), GetItemColor());
                    }
                    break;
                case PopupMessageType.CityHallCharacterChange:
                    break;
                case PopupMessageType.AllianceActiveChanged:
                    // Unlike the other lookups, the position entry for "rid" has no null check
                    // before .Value.
                    DumbReplacer(data.GetString("n"), Language.Alliance_PlayerIn_Dialog.Positions[data.GetInt("rid")].Value,
                        GetItemColor(), GetItemColor());
                    break;
                // The stone type comes from "tid" and its class from "qid". The class chooses both
                // the type label and its color.
                case PopupMessageType.JewelCrafted:
                    DumbReplacer(Language.Jewellery_Dialog.StoneName[data.GetInt("tid")].Value,
                            (string)Language.Forge_Dialog.Material_Types[data.GetInt("qid")],
                            GetItemColor(),
                            GetColorByItemClass((MaterialClassType) data.GetInt("qid")));
                    break;
                case PopupMessageType.StoneLucky:
                    // The lucky and unlucky stone cases read the type from "jt" and the class from
                    // "ct"; their bodies are identical.
                    DumbReplacer(Language.Jewellery_Dialog.StoneName[data.GetInt("jt")].Value,
                                (string)Language.Forge_Dialog.Material_Types[data.GetInt("ct")],
                                GetItemColor(),
                                GetColorByItemClass((MaterialClassType)data.GetInt("ct")));
                    break;
                case PopupMessageType.StoneUnlucky:
                    DumbReplacer(Language.Jewellery_Dialog.StoneName[data.GetInt("jt")].Value,
                                (string)Language.Forge_Dialog.Material_Types[data.GetInt("ct")],
                                GetItemColor(),
                                GetColorByItemClass((MaterialClassType)data.GetInt("ct")));
                    break;
                case PopupMessageType.LazarethCure:
                    var count = data.Data["cnt"].AsInt;
                    // Rebuilds the text from the raw template rather than formatting
                    // NotificationText. The count is wrapped with SetTextWithItemColor, which adds
                    // no trailing color tag the way _bbcode does.
                    NotificationText = string.Format(SetTextWithMainColor(Language.Message.Notifications[NotificationTypeID].Value), SetTextWithItemColor(Helper.FormatNumberWithSeparator(count, ",")));
                    sound = "lazareth_count_deleted"; 
                    break;
                case PopupMessageType.UnlockArmor:
                    var setName = string.Empty;
                    // The protection type of armor "ai" chooses the slot label. A type outside
                    // these five leaves setName empty, so its placeholder shows an empty colored
                    // span.
                    switch (CoreBase.Game.Dictionary.Armors[data.GetInt("ai")].ProtectionType)
                    {
                        case ProtectionType.Armor:
                            setName = Language.ArmorsMoreDetailed_Dialog.Armor;
                            break;
                        case ProtectionType.Boots:
                            setName = Language.ArmorsMoreDetailed_Dialog.Boots;
                            break;
                        case ProtectionType.Helmet:
                            setName = Language.ArmorsMoreDetailed_Dialog.Helmet;
                            break;
                        case ProtectionType.Weapon:
                            setName = Language.ArmorsMoreDetailed_Dialog.Weapon;
                            break;
                        case ProtectionType.Amulet:
                            setName = Language.ArmorsMoreDetailed_Dialog.Amulet;
                            break;
                    }

                    NotificationText = string.Format(SetTextWithMainColor(Language.Message.Notifications[NotificationTypeID].Value), 
                        SetTextWithItemColor(Language.Armors.Armors_Name[data.GetInt("ai")].Value), 
                        SetTextWithItemColor(setName));
                    break;
                case PopupMessageType.RemovedArmorFromBuilding:
                    break;
                case PopupMessageType.AddArmorToBuilding:
                    break;
                case PopupMessageType.AttackStart:
                case PopupMessageType.DefenseStart:
                    // "sid" indexes the hero sets of the current city, and that set's name fills
                    // {0}.
                    var newSetName = CoreBase.Game.User.CurrentCity.Hero.Sets[data.GetInt("sid")].Name;
                    NotificationText = string.Format(NotificationText, SetTextWithItemColor(newSetName));
                    break;
                case PopupMessageType.KingdomBattleAttackStart:
                case PopupMessageType.KingdomBattleDefenseStart:
                    CompetitionData kData;
                    // TryGetValue leaves kData null when the kingdom battle id is not in the
                    // user's competitions, and the placeholders then stay unfilled.
                    CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, out kData);
                    if (kData != null)
                    {
                        NotificationText = string.Format(NotificationText, SetTextWithItemColor(kData.GetCaption()));
                    }
                    break;
                case PopupMessageType.MarketLotMultGet:
                    // The mass-use cases format the raw template directly with four values: the
                    // item name, Buyed or Used chosen by "bu", the count "c", and a fourth value
                    // (here the duration "tm"). The whole result is then wrapped by
                    // SetMultiItemNotificationText.
                    NotificationText = SetMultiItemNotificationText(string.Format(
                            Language.Message.Notifications[NotificationTypeID],
                            SetTextWithItemColor(Language.Items.Name[data.GetInt("iid")].Value),
                            data.GetBool("bu") ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("c"), ",")),
                            SetCountText(Helper.SecondsToString(data.GetInt("tm")))));
                    break;
                case PopupMessageType.MarketLotMultMaterialGet:
                    // The fourth value is a comma-joined list built from the "mat" array.
                    NotificationText = SetMultiItemNotificationText(string.Format(
                        Language.Message.Notifications[NotificationTypeID],
                        SetTextWithItemColor(Language.Items.Name[data.GetInt("iid")].Value),
                        data.GetBool("bu") ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("c"), ",")),
                        MakeMaterialsString(data.GetArray("mat"))));
                    break;
                case PopupMessageType.MarketLotMultJewelryGet:
                    // Same shape as the material case, with the list built from "jwl".
                    NotificationText = SetMultiItemNotificationText(string.Format(
                        Language.Message.Notifications[NotificationTypeID],
                        SetTextWithItemColor(Language.Items.Name[data.GetInt("iid")].Value),
                        data.GetBool("bu") ?  Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("c"), ",")),
                        MakeJewelsString(data.GetArray("jwl"))));
                    break;
                case PopupMessageType.MarketLotMultSkillStrike:
                    // The five skill cases share one shape: the fourth value is the number "v",
                    // formatted with a comma separator.
                    NotificationText = SetMultiItemNotificationText(string.Format(
                        Language.Message.Notifications[NotificationTypeID],
                        SetTextWithItemColor(Language.Items.Name[data.GetInt("iid")].Value),
                        data.GetBool("bu") ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("c"), ",")),
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("v"), ","))));
                    break;
                case PopupMessageType.MarketLotMultSkillStun:
                    NotificationText = SetMultiItemNotificationText(string.Format(
                            Language.Message.Notifications[NotificationTypeID],
                            SetTextWithItemColor(Language.Items.Name[data.GetInt("iid")].Value),
                            data.GetBool("bu") ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("c"), ",")),
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("v"), ","))));
                    break;
                case PopupMessageType.MarketLotMultSkillMold:
                    NotificationText = SetMultiItemNotificationText(string.Format(
                            Language.Message.Notifications[NotificationTypeID],
                            SetTextWithItemColor(Language.Items.Name[data.GetInt("iid")].Value),
                            data.GetBool("bu") ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("c"), ",")),
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("v"), ","))));
                    break;
                case PopupMessageType.MarketLotMultSkillCover:
                    NotificationText = SetMultiItemNotificationText(string.Format(
                            Language.Message.Notifications[NotificationTypeID],
                            SetTextWithItemColor(Language.Items.Name[data.GetInt("iid")].Value),
                            data.GetBool("bu") ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("c"), ",")),
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("v"), ","))));
                    break;
                case PopupMessageType.MarketLotMultSkillSurround:
                    NotificationText = SetMultiItemNotificationText(string.Format(
                            Language.Message.Notifications[NotificationTypeID],
                            SetTextWithItemColor(Language.Items.Name[data.GetInt("iid")].Value),
                            data.GetBool("bu") ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("c"), ",")),
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("v"), ","))));
                    break;
                case PopupMessageType.MarketLotMultSkillFear:
                    NotificationText = SetMultiItemNotificationText(string.Format(
                            Language.Message.Notifications[NotificationTypeID],
                            SetTextWithItemColor(Language.Items.Name[data.GetInt("iid")].Value),
                            data.GetBool("bu") ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("c"), ",")),
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("v"), ","))));
                    break;
                case PopupMessageType.MarketLotMultSuMaterialGet:
                    // Only three values are supplied here, so the template can use only
                    // placeholders {0} through {2}.
                    NotificationText = SetMultiItemNotificationText(string.Format(
                            Language.Message.Notifications[NotificationTypeID],
                            SetTextWithItemColor(Language.Items.Name[data.GetInt("iid")].Value),
                            data.GetBool("bu") ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
                            SetCountText(Helper.FormatNumberWithSeparator(data.GetLong("c"), ","))));
                    break;
            }
        }

        /// <summary>
        /// The caller's arguments are evaluated before the try block, so an exception thrown inside
        /// a lookup at the call site is not caught here. Only the formatting and the _bbcode
        /// wrapping are covered.
        /// </summary>
        void DumbReplacer(string arg1, string color1)
        {
            try
            {
                // string.Format throws a FormatException when the template asks for an index
                // beyond the values given or has malformed braces. Extra values are ignored.
                NotificationText = string.Format(NotificationText, _bbcode(arg1, color1));
            }
            catch (System.Exception)
            {
                // Any exception replaces the whole text with a fixed message ending in the type
                // id, and the message is logged through Unity.
                NotificationText = "Несоответвие строки локализации с реализацией. №" + NotificationTypeID;
                UnityEngine.Debug.Log("Несоответвие строки локализации с реализацией.");
            }
        }

        /// <summary>
        /// Unless skipTryParse is set, an arg2 that parses as an int is reformatted with a comma
        /// separator before coloring. A value that does not parse, such as empty text or one
        /// already containing separators, is used as given.
        /// </summary>
        void DumbReplacer(string arg1, string arg2, string color1, string color2, bool skipTryParse = false)
        {
            int argNumber;
            if (!skipTryParse)
            {
                if (int.TryParse(arg2, out argNumber))
                    arg2 = Helper.FormatNumberWithSeparator(System.Convert.ToInt32(argNumber), ",");
            }

            try
            {
                NotificationText = string.Format(NotificationText, _bbcode(arg1, color1), _bbcode(arg2, color2));
            }
            catch (System.Exception)
            {
                NotificationText = "Несоответвие строки локализации с реализацией. №" + NotificationTypeID;
                UnityEngine.Debug.Log("Несоответвие строки локализации с реализацией.");
            }
        }

        /// <summary>
        /// The three-value form does no numeric reformatting; every value is colored and inserted
        /// as given.
        /// </summary>
        void DumbReplacer(string arg1, string arg2, string arg3, string color1, string color2, string color3)
        {
            try
            {
                NotificationText = string.Format(NotificationText, _bbcode(arg1, color1), _bbcode(arg2, color2), _bbcode(arg3, color3));
            }
            catch (System.Exception)
            {
                NotificationText = "Несоответвие строки локализации с реализацией. №" + NotificationTypeID;
                UnityEngine.Debug.Log("Несоответвие строки локализации с реализацией.");
            }
        }

        /// <summary>
        /// Closes whatever color is open, opens the given color, writes the value, then closes it
        /// and reopens the text color. Example: _bbcode("Farm", "ffffff") gives
        /// "[-][ffffff]Farm[-][FFE49C]".
        /// </summary>
        string _bbcode(string value, string color = "ffffff")
        {
            return "[-][" + color + "]" + value + "[-][" + GetTextColor() + "]";
        }

        /// <summary>
        /// Each entry yields its name, then " [classColor](typeLabel)[-] [FFE49C]x" and the "q"
        /// value, then "[-]". Entries are joined by ", " with no trailing separator. Example:
        /// {t:3,q:2,c:1} gives Name[3] followed by the class-1 color, the type label and "x2". An
        /// empty array gives an empty string.
        /// </summary>
        string MakeMaterialsString(JSONArray matArray)
        {
            System.Text.StringBuilder tmp = new System.Text.StringBuilder();

            int matId;
            int matQuality;
            int matClassId;
            for (int i = 0; i < matArray.Count; i++)
            {
                matId = matArray[i]["t"].AsInt;
                matQuality = matArray[i]["q"].AsInt;
                matClassId = matArray[i]["c"].AsInt;
                 
                tmp.Append(Language.Materials.Name[(int)matId]).Append(" [")
                    .Append(GetColorByItemClass((MaterialClassType)matClassId))
                    .Append("](")
                    .Append(Language.Forge_Dialog.Material_Types[(int)matClassId]).Append(")[-]")
                    .Append(" [" + GetTextColor() + "]x").Append(matQuality).Append("[-]");
                // Only the last entry skips the ", " separator.
                if (i != matArray.Count - 1)
                    tmp.Append(", ");
            }

            return tmp.ToString();
        }

        /// <summary>
        /// Builds the same layout as MakeMaterialsString, using stone names from Jewellery_Dialog
        /// in place of material names.
        /// </summary>
        string MakeJewelsString(JSONArray jewArray)
        {
            System.Text.StringBuilder tmp = new System.Text.StringBuilder();

            int matId;
            int matQuality;
            int matClassId;
            for (int i = 0; i < jewArray.Count; i++)
            {
                matId = jewArray[i]["t"].AsInt;
                matQuality = jewArray[i]["q"].AsInt;
                matClassId = jewArray[i]["c"].AsInt;

                tmp.Append(Language.Jewellery_Dialog.StoneName[(int)matId]).Append(" [")
                    .Append(GetColorByItemClass((MaterialClassType)matClassId))
                    .Append("](")
                    .Append(Language.Forge_Dialog.Material_Types[(int)matClassId]).Append(")[-]")
                    .Append(" [" + GetTextColor() + "]x").Append(matQuality).Append("[-]");
                if (i != jewArray.Count - 1)
                    tmp.Append(", ");
            }

            return tmp.ToString();
        }

        /// <summary>
        /// These color methods are virtual and are called from the constructor, so an override in a
        /// subclass takes effect during construction, before the subclass's own constructor body
        /// runs.
        /// </summary>
        protected virtual string SetTextWithMainColor(string text)
        {
            return "[FFE49C]" + text + "[-]";
        }

        protected virtual string SetTextWithItemColor(string text)
        {
            return "[ffffff]" + text + "[-]";
        }

        /// <summary>
        /// Wraps the full mass-use text in one color; the parts inside carry their own tags.
        /// </summary>
        protected virtual string SetMultiItemNotificationText(string text)
        {
            return "[dca563]" + text + "[-]";
        }

        protected virtual string SetCountText(string text)
        {
            return "[FFE49C]" + text + "[-]";
        }

        /// <summary>
        /// Supplies the color for most inserted values; the DumbReplacer calls pass it as the color
        /// for each value.
        /// </summary>
        protected virtual string GetItemColor()
        {
            return "ffffff";
        }

        /// <summary>
        /// Returns the same color that SetTextWithMainColor opens with, so _bbcode returns text
        /// after an inserted value to the template's color.
        /// </summary>
        protected virtual string GetTextColor()
        {
            return "FFE49C";
        }

        /// <summary>
        /// Any class not listed falls through to the same color as Usual.
        /// </summary>
        protected virtual string GetColorByItemClass(MaterialClassType classType)
        {
            switch (classType)
            {
                case MaterialClassType.Legendary:
                    return "efba00";
                case MaterialClassType.Epic:
                    return "84268f";
                case MaterialClassType.Magic:
                    return "1860aa";
                case MaterialClassType.Unusual:
                    return "46870d";
                case MaterialClassType.Usual:
                    return "ffffff";
                case MaterialClassType.Simple:
                    return "7d7d7d";
                default:
                    return "ffffff";
            }
        }
    }
}
