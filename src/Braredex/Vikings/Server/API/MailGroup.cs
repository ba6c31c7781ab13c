namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// The reports' group goes under three names: the report list's, the user's counter's and the sound's.
    /// </summary>
    public enum MailGroup
    {
        Friends,
        UserMessages,
        All,
        Read,
        Private,
        Reports,
        Inbox = Reports,
        System,
        Battle = Reports
    }
}
