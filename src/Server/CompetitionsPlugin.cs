/*
 * Carries competition traffic between server and client. The constructor registers eight incoming
 * message names. Each handler wraps the payload in a CompetitionEventData for additions, or
 * otherwise in a CompetitionData stamped with the message's receive time, then raises the matching
 * event if it has subscribers. Open and rating messages are parsed from their evn and rtn
 * subtrees, while delete, update and alliance-member messages pass the whole payload, so the two
 * groups expect differently shaped data. Four request methods send commands keyed by the
 * competition's timer id under eid through SendAndWait.
 */
namespace Server
{
    using Data;
    using Braredex.Vikings.Server.API;
    using Braredex.Vikings.Server.API.Dictionary;

    public class CompetitionsPlugin : BasePlugin
    {
        public const string COMPETITION_ADD = "evn.add";
        public const string COMPETITION_OPEN = "evn.opn";
        public const string COMPETITION_RATING = "evn.trn";
        public const string COMPETITION_DELETE = "evn.del";
        public const string COMPETITION_UPDATE_POINTS = "evn.upp";
        public const string COMPETITION_UPDATE_STATUS = "evn.ups";
        public const string COMPETITION_UPDATE_PRESENTS = "evn.upr";
        /// <summary>
        /// Incoming name for the alliance members list; the matching request goes out under
        /// COMPETITION_GET_ALLIANCE_MEMBERS.
        /// </summary>
        public const string COMPETITION_ALLIANCE_MEMBERS = "cmp.mem";

        /// <summary>
        /// Outgoing command names, used with RequestBuilder only; none is registered as a listener.
        /// </summary>
        public const string COMPETITION_GET_OPEN_INFO = "act.evo2";
        public const string COMPETITION_GET_RATING_INFO = "act.evr2";
        public const string COMPETITION_GET_ALLIANCE_MEMBERS = "act.cmm";
        public const string COMPETITION_KINGDOMS_TAKE_PRESENTS = "act.csp";

        public CompetitionsPlugin(ServerController server)
        {
            server.AddServerEventListener(COMPETITION_ADD, CompetitionAddHandler);
            server.AddServerEventListener(COMPETITION_RATING, CompetitionRatingHandler);
            server.AddServerEventListener(COMPETITION_OPEN, CompetitionOpenHandler);
            server.AddServerEventListener(COMPETITION_DELETE, CompetitionDeleteHandler);
            server.AddServerEventListener(COMPETITION_UPDATE_POINTS, CompetitionUpdatePointsHandler);
            server.AddServerEventListener(COMPETITION_UPDATE_STATUS, CompetitionUpdateStatusHandler);
            server.AddServerEventListener(COMPETITION_UPDATE_PRESENTS, CompetitionUpdatePresentsHandler);
            server.AddServerEventListener(COMPETITION_ALLIANCE_MEMBERS, CompetitionAllianceMembersHandler);
        }

        /// <summary>
        /// Only EventAdd carries CompetitionEventData, and the other seven events carry
        /// CompetitionData.
        /// </summary>
        public event ParameterHandler<CompetitionEventData> EventAdd;
        public event ParameterHandler<CompetitionData> EventOpen;
        public event ParameterHandler<CompetitionData> EventRating;
        public event ParameterHandler<CompetitionData> EventDelete;
        public event ParameterHandler<CompetitionData> EventUpdatePoints;
        public event ParameterHandler<CompetitionData> EventUpdateStatus;
        public event ParameterHandler<CompetitionData> EventUpdatePresents;
        public event ParameterHandler<CompetitionData> CompetitionAllianceMembers;

        public void GetOpenInfo(int timerId)
        {
            SendAndWait(RequestBuilder.Build(COMPETITION_GET_OPEN_INFO)
                .AddParam("eid", timerId));
        }

        /// <summary>
        /// f and c carry from and count exactly as given, and leagueId goes out as its integer
        /// value. winners and isKB become w and ar as 1 or 0. The @ prefix lets the contextual
        /// keyword from serve as a parameter name.
        /// </summary>
        public void GetRatingInfo(int timerId, CompetitionLeagueType leagueId, int @from, int count, bool winners, bool isKB)
        {
            SendAndWait(RequestBuilder.Build(COMPETITION_GET_RATING_INFO)
                .AddParam("eid", timerId)
                .AddParam("lid", (int)leagueId)
                .AddParam("f", @from)
                .AddParam("c", count)
                .AddParam("ar", isKB ? 1 : 0)
                .AddParam("w", winners ? 1 : 0));
        }

        public void GetAllianceMembers(int timerId)
        {
            SendAndWait(RequestBuilder.Build(COMPETITION_GET_ALLIANCE_MEMBERS).AddParam("eid", timerId));
        }

        public void KingdomsBattleTakePresents(int timerId)
        {
            SendAndWait(RequestBuilder.Build(COMPETITION_KINGDOMS_TAKE_PRESENTS).AddParam("eid", timerId));
        }

        void CompetitionAddHandler(SocketEventData data)
        {
            if (EventAdd != null)
                EventAdd(new CompetitionEventData(data));
        }

        /// <summary>
        /// Parses only the rtn subtree, and passes the receive time along with it.
        /// </summary>
        void CompetitionRatingHandler(SocketEventData data)
        {
            if (EventRating != null)
                EventRating(new CompetitionData(data.Data["rtn"], data.ReceiveTime));
        }

        /// <summary>
        /// Parses only the evn subtree.
        /// </summary>
        void CompetitionOpenHandler(SocketEventData data)
        {
            if (EventOpen != null)
                EventOpen(new CompetitionData(data.Data["evn"], data.ReceiveTime));
        }

        /// <summary>
        /// This handler and the ones below parse the whole payload, not a subtree.
        /// </summary>
        void CompetitionDeleteHandler(SocketEventData data)
        {
            if (EventDelete != null)
                EventDelete(new CompetitionData(data.Data, data.ReceiveTime));
        }

        void CompetitionUpdatePointsHandler(SocketEventData data)
        {
            if (EventUpdatePoints != null)
                EventUpdatePoints(new CompetitionData(data.Data, data.ReceiveTime));
        }

        void CompetitionUpdateStatusHandler(SocketEventData data)
        {
            if (EventUpdateStatus != null)
                EventUpdateStatus(new CompetitionData(data.Data, data.ReceiveTime));
        }

        void CompetitionUpdatePresentsHandler(SocketEventData data)
        {
            if (EventUpdatePresents != null)
                EventUpdatePresents(new CompetitionData(data.Data, data.ReceiveTime));
        }

        void CompetitionAllianceMembersHandler(SocketEventData data)
        {
            if (CompetitionAllianceMembers != null)
                CompetitionAllianceMembers(new CompetitionData(data.Data, data.ReceiveTime));
        }
    }
}
