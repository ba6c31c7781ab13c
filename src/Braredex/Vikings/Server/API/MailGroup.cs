namespace Braredex.Vikings.Server.API
{
    public enum MailGroup
    {
        Friends,
        UserMessages,
        All,
        Read,
        Private,
        Inbox,
        Reports,
        System,
        Battle
    }
}
