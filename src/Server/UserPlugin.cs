/*
 * Turns server messages about the player's account into C# events, and sends the player's account
 * requests. The constructor passes a handler to the ServerController together with each command
 * string it listens for. Each handler reads short keys from SocketEventData, converts them, and
 * raises its event only when it has subscribers, so with none the message is dropped. Outgoing
 * methods chain a RequestBuilder with short keys and hand it to the inherited SendAndWait. Some
 * command strings serve both ways: act.unm, for instance, is sent by ChangeName and also listened
 * for by UserNameUpdateHandler.
 */
using Braredex.Vikings.Server.API.Model;

using SimpleJson;

using UnityEngine;
using Data;

namespace Server
{
    public class UserPlugin : BasePlugin
    {
        /// <summary>
        /// Only the constants passed to AddServerEventListener or RequestBuilder.Build in this
        /// class are used here; the others are not referenced within it.
        /// </summary>
        public const string USER_UPDATE = "usr.upd";
        public const string USER_LEVEL_UPDATE = "usr.lvl";

        public const string USER_PROFILE = "usr.prf";

        public const string MONEY_UPDATE = "usr.mny";
        public const string LOYALTY_POINTS_UPDATE = "usr.lpn";
        public const string SETTINGS_UPDATE = "usr.uss";
        public const string ACHIEVEMENTS_UPDATE = "acv.upd";
        public const string ACHIEVEMENTS_LEVEL_UP = "acv.lvu";
        public const string BOOST_ADD = "bst.add";
        public const string BOOST_UPDATE = "bst.upd";
        public const string BOOST_DELETE = "bst.del";

        public const string SETTINGS_SUCCESS = "act.uss";

        public const string BOOKMARK_ADD = "bkm.add";
        public const string BOOKMARK_UPDATE = "bkm.upd";
        public const string BOOKMARK_REMOVE = "bkm.del";
        public const string BOOKMARK_QUANTITY_UPDATE = "bkq.upd";

        public const string BOOKMARK_SUCCESS_ADD = "act.bka";
        public const string BOOKMARK_SUCCESS_UPDATE = "act.bku";
        public const string BOOKMARK_SUCCESS_REMOVE = "act.bkd";

        public const string CONTACT_ADD = "cnt.add";
        public const string CONTACT_UPDATE = "cnt.upd";
        public const string CONTACT_REMOVE = "cnt.del";

        public const string CONTACT_SUCCESS_ADD = "act.cna";
        public const string CONTACT_SUCCESS_UPDATE = "act.cnr";
        public const string CONTACT_SUCCESS_REMOVE = "act.cnd";

        public const string USER_LOCATION_ADD = "lcn.add";
        public const string USER_LOCATION_REMOVE = "lcn.del";

        public const string USER_SUCCESS_LOCATION_REMOVE = "act.lcd";

        public const string USER_ADMIN = "usr.adm";

        public const string USER_FIRST_DEPOSIT_ADD = "dof.add";
        public const string USER_FIRST_DEPOSIT_DELETE = "dof.del";
        public const string USER_CHECK_FIRST_DEPOSIT = "act.dor";

        public const string USER_GET_FRIEND = "act.frd";
        public const string USER_FRIEND_UPDATE = "frd.upd";
        public const string USER_FRIEND_NOT_EXISTS = "frd.nex";

        public const string USER_LEGEND_ACHIEVES_UPDATE = "lac.upd";

        public const string USER_PAYMANT_ACTIONS_ADD = "pa.add";
        public const string USER_PAYMANT_ACTIONS_DELETE = "pa.del";
        public const string USER_PAYMANT_ACTIONS_CHECK = "act.par";

        public const string USER_HELP_SHARE_ADD = "hlp.add";
        public const string USER_HELP_SHARE_REMOVE = "hlp.rmv";
        public const string USER_HELP_SHARE_CHECK = "act.hlu";

        public const string USER_DIGNITY_POSITIV_ADD = "dgp.add";
        public const string USER_DIGNITY_NEGATIV_ADD = "dgn.add";
        public const string USER_DIGNITY_POSITIV_REMOVE = "dgp.del";
        public const string USER_DIGNITY_NEGATIV_REMOVE = "dgn.del";

        public const string OTHER_USER_DIGNITY_POSITIVE = "usr.dgp";
        public const string OTHER_USER_DIGNITY_NEGATIVE = "usr.dgn";

        public const string MAX_ARMORS_GET = "inv.add";
        public const string MAX_ARMORS_UPDATE = "inv.upd";

        public const string USER_CHANGE_NAME = "act.unm";
        public const string USER_CHANGE_AVATAR = "act.uph";
        public const string USER_POWER_UPDATE = "pwr.upd";
        public const string USER_DELETE_PROFILE = "act.urm";

        /// <summary>
        /// These vps strings and act.vps have the same values as VipStatusPlugin's constants, and
        /// this class registers no listener for them.
        /// </summary>
        public const string USER_VIP_POINTS = "usr.vpp";
        public const string USER_VIP_ADD = "vps.add";
        public const string USER_VIP_UPDATE = "vps.upd";
        public const string USER_VIP_REMOVE = "vps.del";
        public const string USER_VIP_BUY = "act.vps";

        public const string PROMOTION_ADD = "prm.add";
        public const string PROMOTION_REMOVE = "prm.del";
        public const string FIRST_BONUS_ADD = "fbn.add";
        public const string FIRST_BONUS_REMOVE = "fbn.del";

        public const string USER_RATE_US = "usr.rtu";
        public const string RATE_US = "act.rtu";

        public const string REGISTER_TIME = "usr.rnd";

        public const string CHANGE_FRACTION = "act.frc";
        public const string FRACTION_CHANGED = "frc.chg";

        public const string BANKVIEWMODE_CHANGED = "bnk.vmd";
        public const string CHANGE_BANKVIEWMODE = "act.bvm";


        /// <summary>
        /// Handlers test for subscribers when a message arrives, not at registration, so events can
        /// be subscribed after construction and still receive later messages.
        /// </summary>
        public UserPlugin(ServerController server)
        {
            server.AddServerEventListener(USER_UPDATE, UserUpdateHandler);
            server.AddServerEventListener(USER_PROFILE, UserProfileHandler);
            server.AddServerEventListener(USER_DELETE_PROFILE, DeleteProfileHandler);

            server.AddServerEventListener(MONEY_UPDATE, UserMoneyHandler);
            server.AddServerEventListener(LOYALTY_POINTS_UPDATE, UserLoyaltyPointsHandler);
            server.AddServerEventListener(USER_LEVEL_UPDATE, UserLevelUpdateHandler);
            server.AddServerEventListener(BOOST_ADD, BoostAddHandler);
            server.AddServerEventListener(BOOST_UPDATE, BoostUpdateHandler);
            server.AddServerEventListener(BOOST_DELETE, BoostDeleteHandler);
            server.AddServerEventListener(USER_POWER_UPDATE, UserPowerUpdateHandler);
            server.AddServerEventListener(USER_CHANGE_NAME, UserNameUpdateHandler);
            server.AddServerEventListener(USER_CHANGE_AVATAR, UserAvatarUpdateHandler);

            server.AddServerEventListener(BOOKMARK_ADD, BookmarkAddHandler);
            server.AddServerEventListener(BOOKMARK_UPDATE, BookmarkUpdateHandler);
            server.AddServerEventListener(BOOKMARK_REMOVE, BookmarkRemoveHandler);
            server.AddServerEventListener(BOOKMARK_QUANTITY_UPDATE, BookmarkQuantityUpdateHandler);
            server.AddServerEventListener(USER_RATE_US, UserRateUsHandler);
            server.AddServerEventListener(MAX_ARMORS_GET, MaxArmorsGetHandler);
            server.AddServerEventListener(MAX_ARMORS_UPDATE, MaxArmorsUpdateHandler);

            server.AddServerEventListener(REGISTER_TIME, RegisterTimeHandler);

            server.AddServerEventListener(FRACTION_CHANGED, FractionChangedHandler);

            server.AddServerEventListener(BANKVIEWMODE_CHANGED, BankViewModeChangedHandler);

        }

        /// <summary>
        /// XpChanged and LevelChanged are raised from usr.upd only for the keys present in it, and
        /// LevelChanged is also raised by usr.lvl.
        /// </summary>
        public event ParameterHandler<int> XpChanged;
        public event ParameterHandler<int> LevelChanged;
        public event ParameterHandler<int> MoneyChanged;
        public event ParameterHandler<int> LoyaltyPointsChanged;

        /// <summary>
        /// Arguments are the v value first and the qp value second, both read as doubles.
        /// </summary>
        public event Parameter2Handler<double, double> PowerChanged;
        
        /// <summary>
        /// Add, update and remove all share this one event. The UpdateTypes argument tells them
        /// apart, and each carries the parsed bst payload with the message's ReceiveTime.
        /// </summary>
        public event UpdateHandler<ArrayData<BoostData>> BoostChanged;

        public event ParameterHandler<UserData> UserProfileChanged;

        public event UpdateHandler<BookmarkEventData> BookmarkChanged;
        public event ParameterHandler<int> BookmarkQuantityUpdate;

        public event ParameterHandler<int> RateUsRequired;

        public event ParameterHandler<int> MaxArmorsGet; 
        public event ParameterHandler<int> MaxArmorsUpdate;
        public event ParameterHandler<string> NameUpdate;
        public event ParameterHandler<string> AvatarUpdate;

        public event ParameterHandler<uint> RegisterTime;

        public event Parameter2Handler<int, int> FractionChanged;

        public event ParameterHandler<BankViewMode> BankViewModeChanged;
        
        /// <summary>
        /// Reads r directly from the JSON node as unsigned, unlike the handlers that use GetInt.
        /// </summary>
        private void RegisterTimeHandler(SocketEventData data)
        {
            if (RegisterTime != null)
                RegisterTime(data.Data["r"].AsUInt);
        }

        /// <summary>
        /// Fires on act.unm, the same command ChangeName sends, and reads fn, the key ChangeName
        /// writes.
        /// </summary>
        private void UserNameUpdateHandler(SocketEventData data)
        {
            if (NameUpdate != null)
                NameUpdate(data.GetString("fn"));
        }

        /// <summary>
        /// Fires on act.uph, the command ChangeAvatar sends; the incoming key is uph, whereas
        /// ChangeAvatar writes the URL under ph.
        /// </summary>
        private void UserAvatarUpdateHandler(SocketEventData data)
        {
            if (AvatarUpdate != null)
                AvatarUpdate(data.GetString("uph"));
        }

        /// <summary>
        /// Both armor handlers read key i and differ only in which event they raise, for inv.add or
        /// inv.upd.
        /// </summary>
        private void MaxArmorsGetHandler(SocketEventData data)
        {
            if (MaxArmorsGet != null)
                MaxArmorsGet(data.GetInt("i"));
        }

        private void MaxArmorsUpdateHandler(SocketEventData data)
        {
            if (MaxArmorsUpdate != null)
                MaxArmorsUpdate(data.GetInt("i"));
        }

        private void UserPowerUpdateHandler(SocketEventData data)
        {
            if (PowerChanged != null)
                PowerChanged(data.Data["v"].AsDouble, data.Data["qp"].AsDouble);
        }

        /// <summary>
        /// Runs on act.urm, the command DeleteProfile sends. It ignores the payload and calls
        /// CoreBase.Instance.BeginGame whether or not anything is subscribed.
        /// </summary>
        private void DeleteProfileHandler(SocketEventData data)
        {
            CoreBase.Instance.BeginGame();
        }

        /// <summary>
        /// Unlike the other handlers, this one checks ContainsKey first. A usr.upd carrying only xp
        /// = 120 therefore raises XpChanged(120) and no LevelChanged.
        /// </summary>
        private void UserUpdateHandler(SocketEventData data)
        {
            if (data.Data.ContainsKey("xp") && XpChanged != null)
                XpChanged(data.Data["xp"].AsInt);
            
            if (data.Data.ContainsKey("lvl") && LevelChanged != null)
                LevelChanged(data.Data["lvl"].AsInt);
        }

        /// <summary>
        /// UserData is built from the usr subtree only when a subscriber exists, so parsing is
        /// skipped otherwise.
        /// </summary>
        private void UserProfileHandler(SocketEventData data)
        {
            if (UserProfileChanged != null)
                UserProfileChanged(new UserData(data.Data["usr"]));
        }
        
        /// <summary>
        /// Reads mny straight from the node, without the ContainsKey check used in
        /// UserUpdateHandler.
        /// </summary>
        private void UserMoneyHandler(SocketEventData data)
        {
            if (MoneyChanged != null)
                MoneyChanged(data.Data["mny"].AsInt);
        }

        private void UserLoyaltyPointsHandler(SocketEventData data)
        {
            if (LoyaltyPointsChanged != null)
                LoyaltyPointsChanged(data.Data["lpn"].AsInt);
        }

        /// <summary>
        /// Second source for LevelChanged; it reads lvl through GetInt rather than the raw node.
        /// </summary>
        private void UserLevelUpdateHandler(SocketEventData data)
        {
            if (LevelChanged != null)
                LevelChanged(data.GetInt("lvl"));
        }

        private void BoostAddHandler(SocketEventData data)
        {
            if (BoostChanged != null)
                BoostChanged(UpdateTypes.Add, new ArrayData<BoostData>(data.Data["bst"], data.ReceiveTime));
        }

        private void BoostUpdateHandler(SocketEventData data)
        {
            if (BoostChanged != null)
                BoostChanged(UpdateTypes.Update, new ArrayData<BoostData>(data.Data["bst"], data.ReceiveTime));
        }

        /// <summary>
        /// Remove still parses bst and passes it on, unlike VipStatusPlugin, which sends null on
        /// remove.
        /// </summary>
        private void BoostDeleteHandler(SocketEventData data)
        {
            if (BoostChanged != null)
                BoostChanged(UpdateTypes.Remove, new ArrayData<BoostData>(data.Data["bst"], data.ReceiveTime));
        }

        /// <summary>
        /// The whole SocketEventData goes to BookmarkEventData for parsing; the three bookmark
        /// handlers differ only in their UpdateTypes value.
        /// </summary>
        private void BookmarkAddHandler(SocketEventData data)
        {
            if (BookmarkChanged != null)
                BookmarkChanged(UpdateTypes.Add, new BookmarkEventData(data));
        }

        private void BookmarkUpdateHandler(SocketEventData data)
        {
            if (BookmarkChanged != null)
                BookmarkChanged(UpdateTypes.Update, new BookmarkEventData(data));
        }

        private void BookmarkRemoveHandler(SocketEventData data)
        {
            if (BookmarkChanged != null)
                BookmarkChanged(UpdateTypes.Remove, new BookmarkEventData(data));
        }

        /// <summary>
        /// The count comes from key bq.
        /// </summary>
        private void BookmarkQuantityUpdateHandler(SocketEventData data)
        {
            if (BookmarkQuantityUpdate != null)
                BookmarkQuantityUpdate(data.Data["bq"].AsInt);
        }

        /// <summary>
        /// Passes the t value, the same key RateUs writes its reason under.
        /// </summary>
        private void UserRateUsHandler(SocketEventData data)
        {
            if (RateUsRequired != null)
                RateUsRequired(data.GetInt("t"));
        }

        /// <summary>
        /// Values are read as oid then nid, in the order of FractionChanged's two parameters.
        /// </summary>
        private void FractionChangedHandler(SocketEventData data)
        {
            if (FractionChanged != null)
                FractionChanged(data.GetInt("oid"), data.GetInt("nid"));
        }

        /// <summary>
        /// The int is cast with no range check, so a number with no named BankViewMode member still
        /// arrives typed as BankViewMode.
        /// </summary>
        private void BankViewModeChangedHandler(SocketEventData data)
        {
            if (BankViewModeChanged != null)
                BankViewModeChanged((BankViewMode) data.GetInt("vm"));
        }

        /// <summary>
        /// Bookmark requests use act.* commands, while incoming bookmark changes are listened for
        /// on bkm.* and bkq.upd. The point's X and Y go under x and y, and its Z under kid.
        /// </summary>
        public void AddBookmark(Point point, int type, string name, string description)
        {
            SendAndWait(RequestBuilder.Build(BOOKMARK_SUCCESS_ADD)
                .AddParam("x", point.X)
                .AddParam("y", point.Y)
                .AddParam("bt", type)
                .AddParam("n", name)
                .AddParam("m", description)
                .AddParam("kid", point.Z));
        }

        /// <summary>
        /// bkk identifies the bookmark; no name is part of this request.
        /// </summary>
        public void UpdateBookmark(int key, int type, string description)
        {
            SendAndWait(RequestBuilder.Build(BOOKMARK_SUCCESS_UPDATE)
                .AddParam("bkk", key)
                .AddParam("bt", type)
                .AddParam("m", description));
        }

        public void RemoveBookmark(int key)
        {
            SendAndWait(RequestBuilder.Build(BOOKMARK_SUCCESS_REMOVE)
                .AddParam("bkk", key));
        }

        /// <summary>
        /// money is encoded as 1 or 0 through the int overload.
        /// </summary>
        public void ChangeName(string name, bool money = false)
        {
            SendAndWait(RequestBuilder.Build(USER_CHANGE_NAME).AddParam("fn", name).AddParam("m", money ? 1 : 0));
        }

        public void ChangeAvatar(string url, bool money = false)
        {
            SendAndWait(RequestBuilder.Build(USER_CHANGE_AVATAR).AddParam("ph", url).AddParam("m", money ? 1 : 0));
        }

        /// <summary>
        /// Sends only the e key. The same command act.urm is listened for by DeleteProfileHandler.
        /// </summary>
        public void DeleteProfile()
        {
            SendAndWait(RequestBuilder.Build(USER_DELETE_PROFILE));
        }

        public void RateUs(int stars, int reason)
        {
            SendAndWait(RequestBuilder.Build(RATE_US).AddParam("r", stars).AddParam("t", reason));
        }

        public void ChangeFraction(int fraction)
        {
            // Here m goes through the bool overload, so it is the JSON boolean false rather than
            // the 0 that ChangeName sends.
            SendAndWait(RequestBuilder.Build(CHANGE_FRACTION).AddParam("fid", fraction).AddParam("m", false));
        }

        public void SetBankViewMode(BankViewMode vm)
        {
            // Sends the enum's int value under vm, the same key BankViewModeChangedHandler reads.
            SendAndWait(RequestBuilder.Build(CHANGE_BANKVIEWMODE).AddParam("vm", (int) vm));
        }
    }
}
