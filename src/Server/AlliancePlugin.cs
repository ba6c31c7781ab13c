/*
 * Client-side alliance module that sits on a socket connection. Public methods build named
 * requests with short parameter keys and pass them to SendAndWait, or in one case Send. The
 * constructor subscribes private handlers to incoming event names on the given ServerController.
 * Each handler checks whether its C# event has a subscriber, wraps the incoming SocketEventData
 * (or one field of it) in a typed data object, and raises the event. Requests and incoming events
 * are linked only by their name strings, and a few names are used in both directions. Apart from
 * its events, the class declares no state of its own.
 */
using System.Collections.Generic;
using SimpleJson;
using System.Linq;
using System.Collections;
using Braredex.Vikings.Server.API;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using DignityId = Braredex.Vikings.Server.API.Dictionary.DignityId;

namespace Server
{
    public class AlliancePlugin : BasePlugin
	{
		#region Request's names

		/// <summary>
		/// Most names in this group are passed to RequestBuilder.Build by the public methods below.
		/// ARQ_CHECK_NAME, ARQ_CHECK_TAG and ARQ_REMOVE_USER_FROM_ALLIANCE are also registered as
		/// incoming names in the constructor.
		/// </summary>
		public const string ARQ_GET_LIST = "act.all";
		public const string ARQ_SEARCH_LIST = "act.als";
		public const string ARQ_CHECK_NAME = "act.acn";
		public const string ARQ_CHECK_TAG = "act.act";
		public const string ARQ_CREATE = "act.acr";
		public const string ARQ_REMOVE = "act.arm";
		public const string ARQ_GET_INFO = "act.ain";
		public const string ARQ_SEND_REQUEST = "act.asr";
		public const string ARQ_CANCEL_REQUEST = "act.ran";
		public const string ARQ_ACCEPT_USER_REQUEST = "act.arc";
		public const string ARQ_DECLINE_USER_REQUEST = "act.ard";
		public const string ARQ_LEAVE_ALLIANCE = "act.alv";
		public const string ARQ_SEND_REQUEST_TO_USER = "act.aru";
		public const string ARQ_CANCEL_REQUEST_TO_USER = "act.arn";
		public const string ARQ_CONFIRM_REQUEST_TO_USER = "act.rac";
		public const string ARQ_DECLINE_REQUEST_TO_USER = "act.rbc";
		public const string ARQ_REMOVE_USER_FROM_ALLIANCE = "act.afa";
		public const string ARQ_WALL_LIST = "act.wll";
		public const string ARQ_WALL_ADD = "act.wad";
		public const string ARQ_WALL_REMOVE = "act.wrm";
		public const string ARQ_CHANGE_STATUS = "act.acs";
		public const string ARQ_ALLIANCE_REQUESTS = "act.rba";
		public const string ARQ_USER_REQUESTS = "act.rta";
		/// <summary>
		/// Despite the ARQ prefix, these two are never sent here; the constructor listens for them.
		/// "ral.add" raises Requests with UpdateTypes.Add, and "ral.upd" raises it with
		/// UpdateTypes.Update.
		/// </summary>
		public const string ARQ_REQUEST_ADD = "ral.add";
		public const string ARQ_REQUEST_UPDATE = "ral.upd";
		public const string ARQ_CHANGE_ROLE = "act.ars";
		public const string ARQ_CHANGE_LEADER = "act.ald";
		public const string ARQ_ALLIANCE_MESSAGE = "act.alm";
		public const string ARQ_CHANGE_NAME_AND_TAG = "act.ara";
		public const string ARQ_CHANGE_DESCRIPTION = "act.ads";
		public const string ARQ_CHANGE_GERB = "act.agb";
		public const string ARQ_ALLIANCE_STATISTICS = "act.ast";
		public const string ARQ_ALLIANCE_MAIL_BATTLE_QUANTITY = "act.abc";
		/// <summary>
		/// Both help-request names are sent with SingleInstance set on the request, as are
		/// HELP_REQUEST_COMPLETE, SET_DIGNITY and GET_WONDER_STATE.
		/// </summary>
		public const string CREATE_RESEARCH_HELP_REQUEST = "act.hre";
		public const string CREATE_CONSTRUCT_HELP_REQUEST = "act.hrc";

        /// <summary>
        /// This name is sent by AllianceItemOrder and is also registered as an incoming name in the
        /// constructor.
        /// </summary>
        public const string ALLIANCE_ITEM_ORDER = "act.bic";
		public const string ALLIANCE_ITEM_BUY = "act.bis";

		//Serverevents
		public const string ALLIANCE_ITEMS_UPDATE = "sit.upd";

        /// <summary>
        /// Its payload is a single integer under "c", the same key the name and tag checks use for
        /// a bool.
        /// </summary>
        public const string ALLIANCE_MARKET_HISTORY_COUNT = "shc.upd";
		
		// gifts
		public const string ALLIANCE_GIFTS_LIST = "uap.lst";
        /// <summary>
        /// Gift names are only listened for. "uap.lst" wraps the whole event, "uap.add" one gift
        /// built from the payload, and "uap.rm" delivers only the integer under "presentId".
        /// </summary>
        public const string ALLIANCE_GIFT_ADD = "uap.add";
        public const string ALLIANCE_GIFT_REMOVE = "uap.rm";

        // rules
        public const string ADD_ALLIANCE_RULE = "act.ari";
        /// <summary>
        /// The "act.ar*" names here are sent by the rule methods at the end of the class. The
        /// "aln.ar*" names and "ars.unr" are incoming, and each one maps to exactly one rule event.
        /// </summary>
        public const string REMOVE_ALLIANCE_RULE = "act.are";
        public const string GET_ALLIANCE_RULES = "act.arl";
        public const string SORT_ALLIANCE_RULES = "act.aro";
        public const string UPDATE_ALLIANCE_RULE = "act.arp";
        public const string ALLIANCE_RULE_ADDED = "aln.ard";
        public const string ALLIANCE_RULE_REMOVED = "aln.arr";
        public const string ALLIANCE_RULES = "aln.arl";
        public const string ALLIANCE_RULE_UPDATED = "aln.aru";
        public const string ALLIANCE_RULES_CHANGED = "ars.unr";

        public const string ANC_REMOVED = "ntc.arm";
		public const string ANC_MEMBER_ADD = "ntc.mac";
		public const string ANC_REMOVE_MESSAGE = "ntc.rmc";
		public const string ANC_USER_REQUEST = "ntc.urc";
		public const string ANC_REQUEST_CONFIRMED = "ntc.acd";
		public const string ANC_CONFIRM_FAIL = "ntc.caf";

		/// <summary>
		/// These hold the same strings as ARQ_CHECK_NAME and ARQ_CHECK_TAG. The constructor
		/// registers with the ARQ constants, so a check's answer arrives under the request's own
		/// name.
		/// </summary>
		public const string ARS_CHECK_NAME = "act.acn";
		public const string ARS_CHECK_TAG = "act.act";
		public const string ARS_DELETE = "aln.rmv";
		public const string ARS_INFO = "aln.inf";
		public const string ARS_LIST = "aln.lst";
		/// <summary>
		/// "mmb.add" carries the member list and "mmb.add1" a single added member. Both handlers
		/// read the same "mmb" array into the same type, so only the event name tells them apart.
		/// </summary>
		public const string ARS_MEMBER_LIST = "mmb.add";
        public const string ARS_ADD_USER = "mmb.add1";
		public const string ARS_MEMBER_UPDATE = "mmb.upd";
		public const string ARS_REQUEST_ADD = "alr.add";
		public const string ARS_REQUEST_REMOVE = "alr.rmv";
		public const string ARS_REQUEST_UPDATE = "alr.upd";
		public const string ARS_UPDATE = "aln.upd";
		/// <summary>
		/// "rba.rmv" feeds RequestsByRemove and "rta.rmv" feeds RequestsRemove. Both build an
		/// AllianceRequestEventData from the whole event.
		/// </summary>
		public const string ARS_REQUESTS_BY_ADD = "rba.add";
		public const string ARS_REQUESTS_BY_REMOVE = "rba.rmv";
		public const string ARS_REQUESTS_TO_ADD = "rta.add";
		public const string ARS_REQUESTS_TO_REMOVE = "rta.rmv";
		public const string ARS_ADD_ALLIANCE = "aln.add";
		public const string ARS_WALL_MESSAGE_ADD = "wll.add";
		public const string ARS_WALL_MESSAGE_REMOVE = "wll.rmv";
		public const string ARS_BATTLE_MAIL_ADD = "bat.add";
		public const string ARS_BATTLE_MAIL_REMOVE = "bat.rmv";
		/// <summary>
		/// Both of these names end up on the single RequestsInfo event with the same payload type.
		/// A subscriber cannot tell from the type alone which one fired.
		/// </summary>
		public const string ARS_USER_REQUESTS = "rqu.add";
		public const string ARS_ALLIANCE_REQUESTS = "rqa.add";
		public const string ARS_ALLIANCE_STATISTICS = "aln.sts";
		public const string ARS_MAIL_BATTLE_QUANTITY = "bat.cnt";
		public const string ARS_MEMBER_REMOVED = "mmb.del";

		/// <summary>
		/// Incoming only; the new value is read as an integer from "vpn".
		/// </summary>
		public const string VALOUR_POINTS_CHANGED = "aln.vpn";

        /// <summary>
        /// "act.shl" is sent by AllianceShopHistory with an offset and a count. Single history
        /// entries arrive separately under "shi.add".
        /// </summary>
        public const string ALLIANCE_SHOP_HISTORY = "act.shl";
        public const string ALLIANCE_SHOP_HISTORY_ADD = "shi.add";

        /// <summary>
        /// "hur.*" names concern the alliance's help requests. Add and update read the "hur" field,
        /// while delete reads "ids" instead.
        /// </summary>
        public const string ALLIANCE_HELP_REQUEST_ADD = "hur.add";
        public const string ALLIANCE_HELP_REQUEST_DEL = "hur.del";
        public const string ALLIANCE_HELP_REQUEST_UPDATE = "hur.upd";

        /// <summary>
        /// "hrq.*" names concern the current user's own help request. Add reads the "hrq" field;
        /// update and delete wrap the whole payload.
        /// </summary>
        public const string CURRENT_USER_HELP_REQUEST_ADD = "hrq.add";
        public const string CURRENT_USER_HELP_REQUEST_UPDATE = "hrq.upd";
        public const string CURRENT_USER_HELP_REQUEST_DEL = "hrq.del";

        /// <summary>
        /// "cpn.upd" is incoming. "act.hrh" is sent by HelpRequestComplete with an array of keys
        /// under "k".
        /// </summary>
        public const string UPDATE_HELP_POINTS = "cpn.upd";
        public const string HELP_REQUEST_COMPLETE = "act.hrh";

        /// <summary>
        /// Sent by RequestAllDignities and RequestUnusedDignities. The lists come back under
        /// "dga.add" and "dgu.add", each read from the "dgn" field.
        /// </summary>
        public const string LIST_ALL_DIGNITIES = "act.dga";
        public const string LIST_UNUSED_DIGNITIES = "act.dgu";

        public const string ADD_ALL_DIGNITIES = "dga.add";
        public const string ADD_UNUSED_DIGNITIES = "dgu.add";
        public const string SET_DIGNITY = "act.sdg";
        public const string GET_WONDER_STATE = "act.wst";
        public const string UPDATE_WONDER_STATE = "wns.upd";
        public const string DIGNITY_ADD = "dgn.add";
        public const string DIGNITY_REMOVE = "dgn.del";

        /// <summary>
        /// "act.wdf" asks for the list, which arrives under "wnd.def". "wnd.upd" carries no data
        /// the handler reads; the two remove names take a reinforce id as a string.
        /// </summary>
        public const string REQUEST_WONDER_DEFENDERS = "act.wdf";
        public const string WONDER_DEFENDERS_LIST_RECIEVE = "wnd.def";
        public const string WONDER_DEFENDERS_UPDATE = "wnd.upd";
        public const string REMOVE_WONDER_DEFENDER = "act.rnw";
        public const string REMOVE_OTHER_WONDER_DEFENDER = "act.rrwl";
		#endregion

		#region Events
        /// <summary>
        /// Raised with the integer under "vpn" from "aln.vpn".
        /// </summary>
        public event ParameterHandler<int> ValourPointsChanged;

        public event ParameterHandler<ItemEventData> AllianceItemsUpdateChanged;
        
        /// <summary>
        /// Raised with the integer under "c" from "shc.upd".
        /// </summary>
        public event ParameterHandler<int> AllianceMarketHistoryCount;

        public event ParameterHandler<AllianceMarketHistoryEventData> AllianceMarketHistoryAdd;

		/// <summary>
		/// Both receive the bool under "c" from the "act.acn" or "act.act" answer.
		/// </summary>
		public event ParameterHandler<bool> NameChecked;
		public event ParameterHandler<bool> TagChecked;

		/// <summary>
		/// Create new alliance
		/// </summary>
		public event ParameterHandler<AllianceData> AllianceAdded;

		/// <summary>
		/// Info about alliance
		/// </summary>
		public event ParameterHandler<AllianceData> AllianceUpdate;

		/// <summary>
		/// Alliance removed
		/// </summary>
		public event EmptyHandler AllianceRemoved;

		/// <summary>
		/// Alliance info
		/// </summary>
		public event ParameterHandler<AllianceData> AllianceInfo;

		/// <summary>
		/// Alliances list
		/// </summary>
		public event ParameterHandler<AllianceEventData> AllianceList;

		/// <summary>
		/// All members list
		/// </summary>
		public event ParameterHandler<AllianceMemberEventData> AllianceMemberList;

        /// <summary>
        /// Same payload type as AllianceMemberList, but fed from "mmb.add1" rather than "mmb.add".
        /// </summary>
        public event ParameterHandler<AllianceMemberEventData> AllianceAddMember;

		/// <summary>
		/// Member changed
		/// </summary>
		public event ParameterHandler<AllianceMemberEventData> AllianceMemberUpdate;

		/// <summary>
		/// Remove this use from alliance
		/// </summary>
		public event EmptyHandler AllianceRemoveUser;

		/// <summary>
		/// Wall messages
		/// </summary>
		public event UpdateHandler<AllianceWallMessageEventData> WallMessageChanged;

		/// <summary>
		/// Requests to alliance
		/// </summary>
		public event UpdateHandler<AllianceShortRequestEventData> Requests;

		/// <summary>
		/// Fed from "rta.rmv"; RequestsByRemove below is fed from "rba.rmv" with the same payload
		/// type.
		/// </summary>
		public event ParameterHandler<AllianceRequestEventData> RequestsRemove;

		public event ParameterHandler<AllianceRequestEventData> RequestsByRemove;

		/// <summary>
		/// Requests info
		/// </summary>
		public event ParameterHandler<AllianceRequestEventData> RequestsInfo;

		/// <summary>
		/// Send statistics data
		/// </summary>
		public event ParameterHandler<AllianceStatisticsData> Statistics;

		/// <summary>
		/// Send how many messages will be in alliance mail
		/// </summary>
		public event ParameterHandler<int> AllianceMailBattleQuantity;

		/// <summary>
		/// Another member removed
		/// </summary>
		public event ParameterHandler<UserData> AllianceMemberRemoved;

		/// <summary>
		/// Battle mail added
		/// </summary>
		public event ParameterHandler<AllianceBattleMailAddEventData> BattleMailAdd;

		/// <summary>
		/// Raised from "bat.rmv" with the whole socket event wrapped.
		/// </summary>
		public event ParameterHandler<AllianceBattleMailRemoveEventData> BattleMailRemove;

        /// <summary>
        /// Current help request isn't null
        /// </summary>
        public event ParameterHandler<AllianceHelpRequestEventData> CurrentUserHelpAdd;

        /// <summary>
        /// Unlike CurrentUserHelpAdd, these two get an AllianceHelpRequestData built from the whole
        /// payload rather than from the "hrq" field.
        /// </summary>
        public event ParameterHandler<AllianceHelpRequestData> CurrentUserHelpUpdate;

        public event ParameterHandler<AllianceHelpRequestData> CurrentUserHelpDel;

        public event ParameterHandler<AllianceHelpRequestEventData> AllianceHelpAdd;

        public event ParameterHandler<AllianceHelpRequestEventData> AllianceHelpDel;

        public event ParameterHandler<AllianceHelpRequestEventData> AllianceHelpUpd;

        /// <summary>
        /// Built from the whole "cpn.upd" payload plus its receive time.
        /// </summary>
        public event ParameterHandler<AllianceHelpPointsData> AllianceHelpPointsUpd;

        /// <summary>
        /// Both dignity lists are parsed from the "dgn" field together with the receive time.
        /// </summary>
        public event ParameterHandler<DignityInfoEventData> AddAllDignities;

        public event ParameterHandler<DignityInfoEventData> AddUnusedDignities;

        public event ParameterHandler<WonderStateData> UpdateWonderState;

        /// <summary>
        /// DignityAdd and DignityRemove receive the same type built the same way; only the incoming
        /// name decides which one fires.
        /// </summary>
        public event ParameterHandler<DignityInfoData> DignityAdd;

        public event ParameterHandler<DignityInfoData> DignityRemove;

        /// <summary>
        /// Raised with the whole "wnd.def" event wrapped. WonderDefendersUpdate carries no payload.
        /// </summary>
        public event ParameterHandler<ReinforceEventData> WonderDefendersListRecieve;
        
        public event EmptyHandler WonderDefendersUpdate;

        public event ParameterHandler<AllianceGiftEventData> AllianceGiftsList;
        public event ParameterHandler<AllianceGiftData> AllianceGiftAdd;
        /// <summary>
        /// Carries only the removed gift's id, read as an integer from "presentId".
        /// </summary>
        public event ParameterHandler<int> AllianceGiftRemove;

        public event ParameterHandler<AllianceRuleData> AllianceRuleAdded;
        /// <summary>
        /// Carries the removed rule's id taken from the "id" node where a string is expected. Added
        /// and updated rules are built from the whole payload.
        /// </summary>
        public event ParameterHandler<string> AllianceRuleRemoved;
        public event ParameterHandler<AllianceRulesData> AllianceRules;
        public event ParameterHandler<AllianceRuleData> AllianceRuleUpdated;
        /// <summary>
        /// Raised from "ars.unr" without any payload.
        /// </summary>
        public event EmptyHandler AllianceRulesChanged;

    #endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public AlliancePlugin(ServerController server)
		{
			// The controller is used only inside this constructor and is not kept in a field.
			// These two names are the same strings CheckName and CheckTag send.
			server.AddServerEventListener(ARQ_CHECK_NAME, CheckNameHandler);
			server.AddServerEventListener(ARQ_CHECK_TAG, CheckTagHandler);
			// "aln.add", "aln.inf" and "aln.upd" all parse the "aln" field into AllianceData. Only
			// the event they raise differs.
			server.AddServerEventListener(ARS_ADD_ALLIANCE, AddAllianceHandler);
			server.AddServerEventListener(ARS_DELETE, DeleteAllianceHandler);
			server.AddServerEventListener(ARS_INFO, AllianceInfoHandler);
			server.AddServerEventListener(ARS_UPDATE, AllianceUpdateHandler);
			server.AddServerEventListener(ARS_LIST, AllianceListHandler);
			server.AddServerEventListener(ARS_MEMBER_LIST, AllianceMemberListHandler);
			server.AddServerEventListener(ARS_MEMBER_UPDATE, AllianceMemberUpdateHandler);
            server.AddServerEventListener(ARS_ADD_USER, AllianceAddMemberHandler);
			// Both wall names feed the single WallMessageChanged event, distinguished by the
			// UpdateTypes value passed along.
			server.AddServerEventListener(ARS_WALL_MESSAGE_ADD, WallMessageAdd);
			server.AddServerEventListener(ARS_WALL_MESSAGE_REMOVE, WallMessageRemove);
			// Request add and update share the Requests event, as do the wall names above.
			server.AddServerEventListener(ARQ_REQUEST_ADD, RequestAddHandler);
			server.AddServerEventListener(ARS_REQUESTS_TO_REMOVE, RequestsRemoveHandler);
			server.AddServerEventListener(ARS_REQUESTS_BY_REMOVE, RequestsByRemoveHandler);
			server.AddServerEventListener(ARQ_REQUEST_UPDATE, RequestUpdateHandler);
			// Same string that RemoveUserFromAlliance sends. Its handler raises AllianceRemoveUser
			// without reading the payload.
			server.AddServerEventListener(ARQ_REMOVE_USER_FROM_ALLIANCE, RemoveUserFromAllianceHandler);
			// Alliance-side and user-side request lists both end up on RequestsInfo.
			server.AddServerEventListener(ARS_ALLIANCE_REQUESTS, AllianceRequestsHandler);
			server.AddServerEventListener(ARS_USER_REQUESTS, UserRequestsHandler);
			server.AddServerEventListener(ARS_ALLIANCE_STATISTICS, AllianceStatisticsHandler);
			server.AddServerEventListener(ARS_MAIL_BATTLE_QUANTITY, AllianceMailBattleQuantityHandler);
			server.AddServerEventListener(ARS_MEMBER_REMOVED, AllianceMemberRemovedHandler);
			server.AddServerEventListener(ARS_BATTLE_MAIL_ADD, BattleMailAddHandler);
			server.AddServerEventListener(ARS_BATTLE_MAIL_REMOVE, BattleMailRemoveHandler);

			server.AddServerEventListener(VALOUR_POINTS_CHANGED, ValourPointsChangedHandler);

            // The item order name is also what AllianceItemOrder sends.
            server.AddServerEventListener(ALLIANCE_ITEM_ORDER, AllianceItemBuyHandler);

            server.AddServerEventListener(ALLIANCE_ITEMS_UPDATE, AllianceItemsUpdateHandler);

            // Help request names: alliance-wide ("hur.*"), current user ("hrq.*") and help points
            // ("cpn.upd").
            server.AddServerEventListener(ALLIANCE_HELP_REQUEST_ADD, AllianceHelpReqAdd);
            server.AddServerEventListener(ALLIANCE_HELP_REQUEST_DEL, AllianceHelpReqDel);
            server.AddServerEventListener(CURRENT_USER_HELP_REQUEST_ADD, CurrentUserHelpReqAdd);
            server.AddServerEventListener(CURRENT_USER_HELP_REQUEST_DEL, CurrentUserHelpReqDel);
            server.AddServerEventListener(CURRENT_USER_HELP_REQUEST_UPDATE, CurrentUserHelpReqUpdate);
            server.AddServerEventListener(ALLIANCE_HELP_REQUEST_UPDATE, AllianceHelpReqUpd);
            server.AddServerEventListener(UPDATE_HELP_POINTS, HelpPointsUpdateHandler);

            server.AddServerEventListener(ALLIANCE_MARKET_HISTORY_COUNT, AllianceMarketHistoryCountHandler);
            server.AddServerEventListener(ALLIANCE_SHOP_HISTORY_ADD, AllianceShopHistoryAddHandler);


            // Dignity lists, wonder state and single dignity changes.
            server.AddServerEventListener(ADD_ALL_DIGNITIES, AllDignitiesAddHandler);
            server.AddServerEventListener(ADD_UNUSED_DIGNITIES, UnusedDignitiesAddHandler);
            server.AddServerEventListener(UPDATE_WONDER_STATE, UpdateWonderStateHandler);
            server.AddServerEventListener(DIGNITY_ADD, DignityAddHandler);
            server.AddServerEventListener(DIGNITY_REMOVE, DignityRemoveHandler);

            server.AddServerEventListener(WONDER_DEFENDERS_LIST_RECIEVE, WonderDefendersListHandler);
            server.AddServerEventListener(WONDER_DEFENDERS_UPDATE, WonderDefendersUpdateHandler);

            server.AddServerEventListener(ALLIANCE_GIFTS_LIST, AllianceGiftsListHandler);
            server.AddServerEventListener(ALLIANCE_GIFT_ADD, AllianceGiftAddHandler);
            server.AddServerEventListener(ALLIANCE_GIFT_REMOVE, AllianceGiftRemoveHandler);

            // Incoming rule notifications, one handler per name.
            server.AddServerEventListener(ALLIANCE_RULE_ADDED, AllianceRuleAddedHandler);
            server.AddServerEventListener(ALLIANCE_RULE_REMOVED, AllianceRuleRemovedHandler);
            server.AddServerEventListener(ALLIANCE_RULES, AllianceRulesHandler);
            server.AddServerEventListener(ALLIANCE_RULE_UPDATED, AllianceRuleUpdatedHandler);
            server.AddServerEventListener(ALLIANCE_RULES_CHANGED, AllianceRulesChangedHandler);
		}
		
		private void WonderDefendersUpdateHandler(SocketEventData data)
        {
            // Each handler raises its event only when it has a subscriber. This avoids invoking a
            // null delegate and also skips building the payload object when no one listens.
            if (WonderDefendersUpdate != null)
            {
                WonderDefendersUpdate();
            }
        }

        private void WonderDefendersListHandler(SocketEventData data)
        {
            if (WonderDefendersListRecieve != null)
            {
                // The whole socket event is handed to ReinforceEventData, not just its Data node.
                WonderDefendersListRecieve(new ReinforceEventData(data));
            }
        }

        private void AllDignitiesAddHandler(SocketEventData data)
        {
            if (AddAllDignities != null)
            {
                // Only the "dgn" field is wrapped, together with the time the event was received.
                AddAllDignities(new DignityInfoEventData(data.Data["dgn"], data.ReceiveTime));
            }
        }

        private void UnusedDignitiesAddHandler(SocketEventData data)
        {
            if (AddUnusedDignities != null)
            {
                AddUnusedDignities(new DignityInfoEventData(data.Data["dgn"], data.ReceiveTime));
            }
        }

        private void UpdateWonderStateHandler(SocketEventData data)
        {
            if (UpdateWonderState != null)
            {
                // The whole Data node is parsed, without the receive time.
                UpdateWonderState(new WonderStateData(data.Data));
            }
        }

        private void AllianceShopHistoryAddHandler(SocketEventData data)
        {
            if (AllianceMarketHistoryAdd != null)
            {
                AllianceMarketHistoryAdd(new AllianceMarketHistoryEventData(data));
            }
        }

        private void DignityAddHandler(SocketEventData data)
        {
            if (DignityAdd != null)
            {
                // Add and remove build identical objects from the whole payload and receive time.
                DignityAdd(new DignityInfoData(data.Data, data.ReceiveTime));
            }
        }

        private void DignityRemoveHandler(SocketEventData data)
        {
            if (DignityRemove != null)
            {
                DignityRemove(new DignityInfoData(data.Data, data.ReceiveTime));
            }
        }

        private void AllianceMarketHistoryCountHandler(SocketEventData data)
        {
            if (AllianceMarketHistoryCount != null)
            {
                // Reads "c" as an integer; the name and tag checks read the same key as a bool.
                AllianceMarketHistoryCount(data.Data["c"].AsInt);
            }
        }

        private void AllianceItemsUpdateHandler(SocketEventData data)
        {
            if (AllianceItemsUpdateChanged != null)
            {
                // The whole socket event goes to ItemEventData.
                AllianceItemsUpdateChanged(new ItemEventData(data));
            }
        }

        private void AllianceItemBuyHandler(SocketEventData data)
        {
        }

		private void ValourPointsChangedHandler(SocketEventData data)
		{
			if (ValourPointsChanged != null)
			{
				// Reads "vpn" as an integer.
				ValourPointsChanged(data.Data["vpn"].AsInt);
			}
		}

		/// <summary>
		/// Check name responce handle
		/// </summary>
		private void CheckNameHandler(SocketEventData data)
		{
			if (NameChecked != null)
			{
				// True or false from "c" is passed straight through, with no further checks here.
				NameChecked(data.Data["c"].AsBool);
			}
		}

		/// <summary>
		/// Check tag responce handle
		/// </summary>
		private void CheckTagHandler(SocketEventData data)
		{
			if (TagChecked != null)
			{
				TagChecked(data.Data["c"].AsBool);
			}
		}

		/// <summary>
		/// Add alliance handler
		/// </summary>
		private void AddAllianceHandler(SocketEventData data)
		{
			if (AllianceAdded != null)
			{
				// Parses the "aln" field, the same field AllianceInfoHandler and
				// AllianceUpdateHandler use.
				AllianceAdded(new AllianceData(data.Data["aln"]));
			}
		}

		/// <summary>
		/// Delete alliance handler
		/// </summary>
		private void DeleteAllianceHandler(SocketEventData data)
		{
			if (AllianceRemoved != null)
			{
				// The payload is ignored; subscribers only learn that the alliance was deleted.
				AllianceRemoved();
			}
		}

		/// <summary>
		/// Get info handler
		/// </summary>
		private void AllianceInfoHandler(SocketEventData data)
		{
			if (AllianceInfo != null)
			{
				AllianceInfo(new AllianceData(data.Data["aln"]));
			}
		}

		/// <summary>
		/// Alliance update handler
		/// </summary>
		private void AllianceUpdateHandler(SocketEventData data)
		{
			if (AllianceUpdate != null)
			{
				AllianceUpdate(new AllianceData(data.Data["aln"]));
			}
		}

		/// <summary>
		/// Request alliance list
		/// </summary>
		private void AllianceListHandler(SocketEventData data)
		{
			if (AllianceList != null)
			{
				// The whole socket event is wrapped, so AllianceEventData does its own field
				// lookup.
				AllianceList(new AllianceEventData(data));
			}
		}

		/// <summary>
		/// Catch alliance member list
		/// </summary>
		private void AllianceMemberListHandler(SocketEventData data)
		{
			if (AllianceMemberList != null)
			{
				// Reads the "mmb" array via GetArray, exactly as the add and update handlers below
				// do.
				AllianceMemberList(new AllianceMemberEventData(data.GetArray("mmb")));
			}
		}

        /// <summary>
        /// Catch alliance member add one
        /// </summary>
        private void AllianceAddMemberHandler(SocketEventData data)
        {
            if (AllianceAddMember != null)
            {
                AllianceAddMember(new AllianceMemberEventData(data.GetArray("mmb")));
            }
        }

		/// <summary>
		/// Change member event handler
		/// </summary>
		private void AllianceMemberUpdateHandler(SocketEventData data)
		{
			if (AllianceMemberUpdate != null)
			{
				AllianceMemberUpdate(new AllianceMemberEventData(data.GetArray("mmb")));
			}
		}

		/// <summary>
		/// Wall message add and remove handlers
		/// </summary>
		private void WallMessageAdd(SocketEventData data)
		{
			if (WallMessageChanged != null)
			{
				// Tags the message as added; WallMessageRemove tags the same payload type as
				// removed.
				WallMessageChanged(UpdateTypes.Add, new AllianceWallMessageEventData(data));
			}
		}

		private void WallMessageRemove(SocketEventData data)
		{
			if (WallMessageChanged != null)
			{
				WallMessageChanged(UpdateTypes.Remove, new AllianceWallMessageEventData(data));
			}
		}

		/// <summary>
		/// Add request to alliance handler
		/// </summary>
		private void RequestAddHandler(SocketEventData data)
		{
			if (Requests != null)
			{
				// Short request data with UpdateTypes.Add; RequestUpdateHandler sends the same
				// type with UpdateTypes.Update.
				Requests(UpdateTypes.Add, new AllianceShortRequestEventData(data));
			}
		}

		/// <summary>
		/// Remove request event
		/// </summary>
		private void RequestsRemoveHandler(SocketEventData data)
		{
			if (RequestsRemove != null)
			{
				// Full request data is wrapped for a removal from the "rta" side.
				RequestsRemove(new AllianceRequestEventData(data));
			}
		}

		private void RequestsByRemoveHandler(SocketEventData data)
		{
			if (RequestsByRemove != null)
			{
				// Same construction as RequestsRemoveHandler but for the "rba" side.
				RequestsByRemove(new AllianceRequestEventData(data));
			}
		}

		/// <summary>
		/// Update request handler
		/// </summary>
		private void RequestUpdateHandler(SocketEventData data)
		{
			if (Requests != null)
			{
				Requests(UpdateTypes.Update, new AllianceShortRequestEventData(data));
			}
		}

		private void AllianceRequestsHandler(SocketEventData data)
		{
			if (RequestsInfo != null)
			{
				// Shares RequestsInfo with UserRequestsHandler, so both lists reach subscribers
				// through one event.
				RequestsInfo(new AllianceRequestEventData(data));
			}
		}

		private void UserRequestsHandler(SocketEventData data)
		{
			if (RequestsInfo != null)
			{
				RequestsInfo(new AllianceRequestEventData(data));
			}
		}

		private void AllianceStatisticsHandler(SocketEventData data)
		{
			if (Statistics != null)
			{
				// Statistics are parsed from the whole Data node.
				Statistics(new AllianceStatisticsData(data.Data));
			}
		}

		private void BattleMailAddHandler(SocketEventData data)
		{
			if (BattleMailAdd != null)
			{
				// Both battle mail handlers wrap the whole socket event.
				BattleMailAdd(new AllianceBattleMailAddEventData(data));
			}
		}

		private void BattleMailRemoveHandler(SocketEventData data)
		{
			if (BattleMailRemove != null)
			{
				BattleMailRemove(new AllianceBattleMailRemoveEventData(data));
			}
		}

		/// <summary>
		/// User removed from alliance
		/// </summary>
		private void RemoveUserFromAllianceHandler(SocketEventData data)
		{
			if (AllianceRemoveUser != null)
			{
				// Raised without data, so subscribers learn only that the current user was
				// removed.
				AllianceRemoveUser();
			}
		}

		private void AllianceMailBattleQuantityHandler(SocketEventData data)
		{
			if (AllianceMailBattleQuantity != null)
			{
				// Reads "cnt" as an integer.
				AllianceMailBattleQuantity(data.Data["cnt"].AsInt);
			}
		}

		private void AllianceMemberRemovedHandler(SocketEventData data)
		{
			if (AllianceMemberRemoved != null)
			{
				// Only the "usr" field is parsed, into UserData for the member who was removed.
				AllianceMemberRemoved(new UserData(data.Data["usr"]));
			}
		}

        /// <summary>
        /// if help request added for current user's alliance
        /// </summary>
        /// <param name="data"></param>
        private void AllianceHelpReqAdd(SocketEventData data)
        {
            if (AllianceHelpAdd != null)
            {
                // Wraps the "hur" field with the receive time; AllianceHelpReqUpd reads the same
                // field.
                AllianceHelpAdd(new AllianceHelpRequestEventData(data.Data["hur"], data.ReceiveTime));
            }
        }

        /// <summary>
        /// current help request isn't null
        /// </summary>
        /// <param name="data"></param>
        private void CurrentUserHelpReqAdd(SocketEventData data)
        {
            if (CurrentUserHelpAdd != null)
            {
                // Wraps the "hrq" field, unlike the update and delete handlers, which use the
                // whole payload.
                CurrentUserHelpAdd(new AllianceHelpRequestEventData(data.Data["hrq"], data.ReceiveTime));
            }
        }

        private void CurrentUserHelpReqUpdate(SocketEventData data)
        {
            if (CurrentUserHelpUpdate != null)
            {
                // The whole payload goes into a single AllianceHelpRequestData.
                CurrentUserHelpUpdate(new AllianceHelpRequestData(data.Data, data.ReceiveTime));
            }
        }

        private void AllianceHelpReqDel(SocketEventData data)
        {
            if (AllianceHelpDel != null)
            {
                // Deletion reads "ids" rather than "hur" into the same event data type.
                AllianceHelpDel(new AllianceHelpRequestEventData(data.Data["ids"], data.ReceiveTime));
            }
        }

        private void AllianceHelpReqUpd(SocketEventData data)
        {
            if (AllianceHelpUpd != null)
            {
                AllianceHelpUpd(new AllianceHelpRequestEventData(data.Data["hur"], data.ReceiveTime));
            }
        }

        private void CurrentUserHelpReqDel(SocketEventData data)
        {
            if (CurrentUserHelpDel != null)
            {
                // Built the same way as CurrentUserHelpReqUpdate; only the event differs.
                CurrentUserHelpDel(new AllianceHelpRequestData(data.Data, data.ReceiveTime));
            }
        }

        private void HelpPointsUpdateHandler(SocketEventData data)
        {
            if (AllianceHelpPointsUpd != null)
            {
                // Help points are parsed from the whole payload with the receive time.
                AllianceHelpPointsUpd(new AllianceHelpPointsData(data.Data, data.ReceiveTime));
            }
        }

        private void AllianceGiftsListHandler(SocketEventData data)
        {
            if (AllianceGiftsList != null)
            {
                // The full list wraps the whole socket event.
                AllianceGiftsList(new AllianceGiftEventData(data));
            }
        }

        private void AllianceGiftAddHandler(SocketEventData data)
        {
            if (AllianceGiftAdd != null)
            {
                // A single gift is parsed from the Data node with the receive time.
                AllianceGiftAdd(new AllianceGiftData(data.Data, data.ReceiveTime));
            }
        }

        private void AllianceGiftRemoveHandler(SocketEventData data)
        {
            if (AllianceGiftRemove != null)
            {
                // Only the integer "presentId" is passed on.
                AllianceGiftRemove(data.Data["presentId"].AsInt);
            }
        }

        private void AllianceRuleAddedHandler(SocketEventData data)
        {
            if (AllianceRuleAdded != null)
            {
                // Added and updated rules are both parsed from the whole Data node.
                AllianceRuleAdded(new AllianceRuleData(data.Data));
            }
        }

        private void AllianceRuleRemovedHandler(SocketEventData data)
        {
            if (AllianceRuleRemoved != null)
            {
                // The "id" node is handed over where the event expects a string.
                AllianceRuleRemoved(data.Data["id"]);
            }
        }

        private void AllianceRulesHandler(SocketEventData data)
        {
            if (AllianceRules != null)
            {
                // The full rule set is parsed from the whole payload.
                AllianceRules(new AllianceRulesData(data.Data));
            }
        }

        private void AllianceRuleUpdatedHandler(SocketEventData data)
        {
            if (AllianceRuleUpdated != null)
            {
                AllianceRuleUpdated(new AllianceRuleData(data.Data));
            }
        }

        private void AllianceRulesChangedHandler(SocketEventData data)
        {
            if (AllianceRulesChanged != null)
            {
                // Raised without data.
                AllianceRulesChanged();
            }
        }
        
		/// <summary>
		/// Request shop history
		/// <param name="startIndex">The index offset from the last record in the database</param>
		/// <param name="count">The requested number of records to be displayed</param>
		/// </summary>
		public void AllianceShopHistory(int startIndex, int count)
		{
            // The offset goes under "f" and the count under "c". For example, (0, 20) sends f=0,
            // c=20.
            SendAndWait(RequestBuilder.Build(ALLIANCE_SHOP_HISTORY).AddParam("f", startIndex).AddParam("c", count));
		}

        /// <summary>
        /// Order item of market, e.g., put item on the market so that the alliance members can see it first, 
        /// this item can be bought only by the members of the alliance
        /// </summary>
        /// <param name="itemId">Item id on market</param>
        /// <param name="count">Items count to order</param>
        public void AllianceItemOrder(int itemId, int count)
        {
			// Uses the same "iid" and "c" keys as AllianceItemBuy; only the request name differs.
			SendAndWait(RequestBuilder.Build(ALLIANCE_ITEM_ORDER).AddParam("iid", itemId).AddParam("c", count));
        }
		
		/// <summary>
		/// Buy item of alliance market
		/// </summary>
		/// <param name="itemId">Item id on market</param>
		/// <param name="count">Items count to buy</param>
		public void AllianceItemBuy(int itemId, int count)
		{
			SendAndWait(RequestBuilder.Build(ALLIANCE_ITEM_BUY).AddParam("iid", itemId).AddParam("c", count));
		}

		/// <summary>
		/// Request alliances
		/// </summary>
		public void AlliancesList(int from, int count, string locale = "")
		{
			// from, locale and count go under "f", "l" and "c".
			SendAndWait(RequestBuilder.Build(ARQ_GET_LIST).AddParam("f", from).AddParam("l", locale).AddParam("c", count));
		}

		public void SearchAlliances(string searchString)
		{
			// The search text goes under "m".
			SendAndWait(RequestBuilder.Build(ARQ_SEARCH_LIST).AddParam("m", searchString));
		}

		/// <summary>
		/// Check alliance name
		/// </summary>
		public void CheckName(string name)
		{
			// The answer arrives under the same name and is delivered through NameChecked.
			SendAndWait(RequestBuilder.Build(ARQ_CHECK_NAME).AddParam("n", name));
		}

		/// <summary>
		/// Check alliance tag
		/// </summary>
		public void CheckTag(string tag)
		{
			// The answer arrives through TagChecked.
			SendAndWait(RequestBuilder.Build(ARQ_CHECK_TAG).AddParam("t", tag));
		}

		/// <summary>
		/// Create alliance
		/// </summary>
		public void CreateAlliance(string name, string tag, string crest, string description, string locale)
		{
			// The crest goes under "g", the same key ChangeGerb uses.
			SendAndWait(RequestBuilder.Build(ARQ_CREATE).AddParam("n", name).AddParam("t", tag).AddParam("g", crest).AddParam("d", description).AddParam("l", locale));
		}

		/// <summary>
		/// Leader removing alliance
		/// </summary>
		public void DeleteAlliance(string message)
		{
			// Only a message is sent; the "aln.rmv" event later raises AllianceRemoved.
			SendAndWait(RequestBuilder.Build(ARQ_REMOVE).AddParam("m", message));
		}

		/// <summary>
		/// Player requests alliance info
		/// </summary>
		public void GetAllianceInfo(int allianceId)
		{
			// The alliance id goes under "aid".
			SendAndWait(RequestBuilder.Build(ARQ_GET_INFO).AddParam("aid", allianceId));
		}

		/// <summary>
		/// Set alliance status and message
		/// </summary>
		public void ChangeStatus(AllianceStatusType status)
		{
			// The enum is sent as its integer value under "sid".
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_STATUS).AddParam("sid", (int)status));
		}

		public void GetAllianceRequests()
		{
			// These two requests carry no parameters.
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_REQUESTS));
		}

		public void GetUserRequests()
		{
			SendAndWait(RequestBuilder.Build(ARQ_USER_REQUESTS));
		}

		/// <summary>
		/// Player send request to alliance
		/// </summary>
		public void SendRequestToAlliance(int allianceId, string message)
		{
			// This is the only request in the class passed to Send instead of SendAndWait.
			Send(RequestBuilder.Build(ARQ_SEND_REQUEST).AddParam("m", message).AddParam("aid", allianceId));
		}

		/// <summary>
		/// Player canceling request
		/// </summary>
		public void CancelRequestToAlliance(string messageKey)
		{
			// The request is identified by its message key under "mkk". Accept, decline, confirm
			// and the user-side cancel use the same key.
			SendAndWait(RequestBuilder.Build(ARQ_CANCEL_REQUEST).AddParam("mkk", messageKey));
		}

		/// <summary>
		/// Leader accept request from user
		/// </summary>
		public void AcceptMemberRequest(string messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_ACCEPT_USER_REQUEST).AddParam("mkk", messageKey));
		}

		/// <summary>
		/// Leader declining user's request
		/// </summary>
		public void DeclineMemberRequest(string messageKey, string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_DECLINE_USER_REQUEST).AddParam("mkk", messageKey).AddParam("m", message));
		}

		/// <summary>
		/// Player leaving alliance
		/// </summary>
		public void LeaveAlliance()
		{
			SendAndWait(RequestBuilder.Build(ARQ_LEAVE_ALLIANCE));
		}

		/// <summary>
		/// Alliance's member send request to user
		/// </summary>
		public void SendRequestToUser(int userId, string message)
		{
			// Target user id under "uid" and message text under "m".
			SendAndWait(RequestBuilder.Build(ARQ_SEND_REQUEST_TO_USER).AddParam("uid", userId).AddParam("m", message));
		}

		/// <summary>
		/// Leader canceling of request
		/// </summary>
		public void CancelRequestToUser(string messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CANCEL_REQUEST_TO_USER).AddParam("mkk", messageKey));
		}

		/// <summary>
		/// Receiving the list of messages from the alliance wall
		/// </summary>
		/// <param name="allianceId">Alliance Id </param>
		public void WallList(int allianceId)
		{
			// Wall requests address the alliance by "aid".
			SendAndWait(RequestBuilder.Build(ARQ_WALL_LIST).AddParam("aid", allianceId));
		}

		/// <summary>
		/// Add message to wall
		/// </summary>
		public void WallAddMessage(int allianceId, string message)
		{
			// The message text goes under "m".
			SendAndWait(RequestBuilder.Build(ARQ_WALL_ADD).AddParam("aid", allianceId).AddParam("m",message));
		}

		/// <summary>
		/// Remove message from wall
		/// </summary>
		public void WallRemoveMessage(int allianceId, List<string> messageKey)
		{
			// The list of keys is turned into a request value by GetKeysArray before being added
			// under "mkk".
			SendAndWait(RequestBuilder.Build(ARQ_WALL_REMOVE).AddParam("mkk", GetKeysArray(messageKey)).AddParam("aid", allianceId));
		}

		/// <summary>
		/// Change role
		/// </summary>
		/// <param name="userId">User Id</param>
		/// <param name="role">Role</param>
		public void ChangeUserRole(int userId, AllianceMemberRoleType role)
		{
			// The role enum is sent as an integer under "rid".
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_ROLE).AddParam("uid", userId).AddParam("rid", (int)role));
		}

		public void ChangeLeader(int userId)
		{
			// Only the new leader's user id is sent.
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_LEADER).AddParam("uid", userId));
		}

		public void SendAllianceMessage(string title, string message)
		{
			// The title goes under "t" and the body under "m".
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_MESSAGE).AddParam("t", title).AddParam("m",message));
		}

		public void ChangeNameAndTag(string name, string tag, bool money = true)
		{
			// The money flag is sent as 1 or 0 under "m"; calling with money false sends m=0.
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_NAME_AND_TAG).AddParam("n", name).AddParam("t", tag).AddParam("m", money? 1 : 0));
		}

		public void ChangeDescription(string desc)
		{
			// The description goes under "d".
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_DESCRIPTION).AddParam("d", desc));
		}

		public void ChangeGerb(string gerb, bool money = true)
		{
			// The crest uses the same 1 or 0 money flag as ChangeNameAndTag.
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_GERB).AddParam("g", gerb).AddParam("m", money ? 1 : 0));
		}

		public void ReadBattleMail(int from, int count)
		{
			// Battle mail request names are written inline here rather than taken from constants.
			// The paging keys "f" and "c" match AlliancesList.
			SendAndWait(RequestBuilder.Build("act.aba").AddParam("f", from).AddParam("c", count));
		}

		public void RemoveBattleMail(string key)
		{
			// A single mail is addressed by its key under "mkk".
			SendAndWait(RequestBuilder.Build("act.brm").AddParam("mkk", key));
		}

		public void RemoveUserFromAlliance(string message, int userId)
		{
			// The same name is also listened for in the constructor.
			SendAndWait(RequestBuilder.Build(ARQ_REMOVE_USER_FROM_ALLIANCE).AddParam("m", message).AddParam("uid", userId));
		}

		public void ConfirmRequestToUser(string messageKey)
		{
			// Confirm and decline differ only in the request name.
			SendAndWait(RequestBuilder.Build(ARQ_CONFIRM_REQUEST_TO_USER).AddParam("mkk", messageKey));
		}

		public void DeclineRequestToUser(string messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_DECLINE_REQUEST_TO_USER).AddParam("mkk", messageKey));
		}

		/// <summary>
		/// Request alliance's statistics
		/// </summary>
		public void RequestAllianceStatistics(int allianceId)
		{
			// The statistics answer is raised through the Statistics event.
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_STATISTICS).AddParam("aid", allianceId));
		}

		public void RequestAllianceMailBattleQuantity()
		{
			// No parameters are sent.
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_MAIL_BATTLE_QUANTITY));
		}

		/// <summary>
		/// Request help for research
		/// </summary>
		public void RequestResearchHelp(string exploreKey)
		{
			// The flag is set on the request before it is handed to SendAndWait.
			var request = RequestBuilder.Build(CREATE_RESEARCH_HELP_REQUEST).AddParam("ekk", exploreKey);
			request.SingleInstance = true;
			SendAndWait(request);
		}

		/// <summary>
		/// Request help for construct
		/// </summary>
		public void RequestConstructHelp(int cityId, string constructKey)
		{
			// Construction help needs both the city id and the construction key.
			var request = RequestBuilder.Build(CREATE_CONSTRUCT_HELP_REQUEST).AddParam("cid", cityId).AddParam("ckk", constructKey);
			request.SingleInstance = true;
			SendAndWait(request);
		}

		/// <summary>
		/// Receive help from alliance
		/// </summary>
		public void HelpRequestComplete(List<string> keys)
		{
			// Several help requests are completed in one call by sending their keys as one array
			// under "k".
			var request = RequestBuilder.Build(HELP_REQUEST_COMPLETE).AddParam("k", GetKeysArray(keys));
			request.SingleInstance = true;
			SendAndWait(request);
		}

		/// <summary>
		/// Request list of all kingdom dignities
		/// </summary>
		public void RequestAllDignities(int kingdomId)
		{
			// The parameter is added to the builder, and that same builder is passed to
			// SendAndWait.
			RequestBuilder builder = RequestBuilder.Build(LIST_ALL_DIGNITIES);
			builder.AddParam("kid", kingdomId);
			SendAndWait(builder);
		}

        /// <summary>
        /// Request list of unused dignities
        /// </summary>
        public void RequestUnusedDignities()
        {
            // No parameters are sent.
            RequestBuilder builder = RequestBuilder.Build(LIST_UNUSED_DIGNITIES);
            SendAndWait(builder);
        }

		/// <summary>
		/// Request set dignity
		/// </summary>
        public void SetDignity(int userId, DignityId dignityId)
		{
			// The dignity id is sent as an integer under "did".
			var request = RequestBuilder.Build(SET_DIGNITY).AddParam("uid", userId).AddParam("did", (int)dignityId);
			request.SingleInstance = true;
			SendAndWait(request);
		}

		/// <summary>
		/// Request wonder state
		/// </summary>
		public void RequestWonderState(int kingdomId)
		{
            // Marked SingleInstance like the help and dignity requests.
            var request = RequestBuilder.Build(GET_WONDER_STATE).AddParam("kid", kingdomId);
			request.SingleInstance = true;
			SendAndWait(request);
		}

		/// <summary>
		/// Send request to reinforce module
		/// </summary>
		public void RequestWonderDefenders()
		{
			// No parameters; the list arrives under "wnd.def".
			SendAndWait(RequestBuilder.Build(REQUEST_WONDER_DEFENDERS));
		}

		/// <summary>
		/// Remove reinforce current user
		/// </summary>
		public void RemoveWonderDefender(string reinforceId)
		{
			// The reinforce id is a string under "rid", a key other requests use for an integer
			// role.
			SendAndWait(RequestBuilder.Build(REMOVE_WONDER_DEFENDER).AddParam("rid", reinforceId));
		}

		/// <summary>
		/// Remove reinforce other user
		/// </summary>
		public void RemoveOtherWonderDefender(string reinforceId)
		{
			// Same key and type as RemoveWonderDefender; only the request name differs.
			SendAndWait(RequestBuilder.Build(REMOVE_OTHER_WONDER_DEFENDER).AddParam("rid", reinforceId));
		}

        /// <summary>
        /// Adds new rule for alliance
        /// </summary>
        /// <param name="position">Rule position</param>
        /// <param name="text">Text length range 1..2000</param>
        /// <param name="title">Title length range 1..250</param>
        public void AddAllianceRule(int position, string title, string text)
        {
            // Position, title and text are sent as given; this method does not check their
            // lengths.
            SendAndWait(RequestBuilder.Build(ADD_ALLIANCE_RULE).AddParam("pos", position).AddParam("ttl", title).AddParam("txt", text));
        }

        public void RemoveAllianceRule(string ruleId)
        {
            // The rule is addressed by its string id under "id".
            SendAndWait(RequestBuilder.Build(REMOVE_ALLIANCE_RULE).AddParam("id", ruleId));
        }

        public void GetAllianceRules()
        {
            // The rule list answer is raised through AllianceRules.
            SendAndWait(RequestBuilder.Build(GET_ALLIANCE_RULES));
        }

        public void SortAllianceRule(IEnumerable<KeyValuePair<string, int>> pairs)
        {
            // Two parallel arrays are built so that index i in "ids" matches index i in "pos". For
            // example, pairs ("a",2),("b",1) give ids ["a","b"] and pos [2,1].
            var idsJsonArray = new JSONArray();
            var posJsonArray = new JSONArray();

            // The pairs are enumerated once; an empty sequence sends two empty arrays.
            foreach (var pair in pairs)
            {
                idsJsonArray.Add(pair.Key);
                posJsonArray.Add(pair.Value);
            }
            // Both arrays are sent in one request under "ids" and "pos".
            SendAndWait(RequestBuilder.Build(SORT_ALLIANCE_RULES).AddParam("ids", idsJsonArray).AddParam("pos", posJsonArray));
        }

        public void UpdateAllianceRule(string id, int position, string title, string text)
        {
            // Sends the id together with the full new position, title and text, using the same
            // keys as AddAllianceRule.
            SendAndWait(RequestBuilder.Build(UPDATE_ALLIANCE_RULE).AddParam("id", id).AddParam("pos", position).AddParam("ttl", title).AddParam("txt", text));
        }
	}
}
