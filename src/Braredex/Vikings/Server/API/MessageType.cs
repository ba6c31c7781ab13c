/*
 * Kinds of mail message, numbered from 0 in the order they are declared, with one alias: Incoming
 * and JoinRequest share the value 4.
 */
namespace Braredex.Vikings.Server.API
{
    public enum MessageType
    {
        AllianceBattleAttack,
        AllianceBattleDefense,
        AllianceOnslaughtAttack,
        AllianceOnslaughtDefense,
        Incoming,
        Outgoing,
        // The requests tab files the user's received invitations as Incoming; the row calls them JoinRequest.
        JoinRequest = Incoming,
        /// <summary>
        /// The explicit value restarts the count after Outgoing, which is 5. Counting on from the
        /// alias JoinRequest would make this 5 as well. So FriendshipRequest is 6, AllianceAttack
        /// is 15 and SendByUser is 35. Because 4 has two names, turning that value back into text
        /// may give either name.
        /// </summary>
        FriendshipRequest = Outgoing + 1,
        FriendshipRequestConfirm,
        ALLIANCE_INVITATION_WAS_SENT,
        ALLIANCE_REQUEST_WAS_SENT,
        AllianceRequestAccept,
        ALLIANCE_BATTLE_RESULT_ATTACKER,
        ALLIANCE_POINTS_PER_CITIES_FINISHED,
        ALLIANCE_BATTLE_RESULT_DEFENDER,
        ALLIANCE_POINTS_PER_CITIES_FINISHED_DEFENDERS,
        AllianceAttack,
        AllianceDefence,
        AllianceAssaultAttack,
        AllianceAssaultDefence,
        PlayerAttacked,
        PlayerAssaulted,
        PlayerDefended,
        PlayerAssaultDefended,
        AllianceAwayAttackers,
        AllianceAwayDefenders,
        Alliance,
        AllianceEnemy,
        ScoutMail,
        SpyAttackMail,
        ScoutAttackMail,
        SpyMail,
        ALLIANCE_VICTORY_REPORT,
        ALLIANCE_TOP_REPORT,
        ALLIANCE_DEFEAT_REPORT,
        ALLIANCE_TARGET_REPORT,
        SendByUser
    }
}
