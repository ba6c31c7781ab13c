namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// A clan rank, sent as its int value. 0 is no rank (default(AllianceMemberRoleType) shows no rank
    /// icon); the ranks follow the headers of the member list, the other names are other screens'
    /// spellings of the same ranks.
    /// </summary>
    public enum AllianceMemberRoleType
    {
        None = 0,
        Leader = 1,
        Admin = Leader,
        Chief = Leader,
        Co_Leader = 2,
        Vice = Co_Leader,
        Marshal = Co_Leader,
        henchman = Co_Leader,
        Commander = Co_Leader,
        Organizer = Co_Leader,
        Standard = Co_Leader,
        Elder = 3,
        premier = Elder,
        Member = 4,
        warrior = Member,
        Newbie = 5,
        homesteader = Newbie
    }
}
