namespace Braredex.Vikings.Server.API
{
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
