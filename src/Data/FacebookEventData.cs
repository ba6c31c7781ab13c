/*
 * Login id and level taken from a socket event's "lid" and "cl" fields.
 */
namespace Data
{
    public class FacebookEventData
    {
        public FacebookEventData(Server.SocketEventData data)
        {
            LoginId = data.GetString("lid");
            Level = data.GetInt("cl");
        }

        public string LoginId { get; private set; }

        public int Level { get; private set; }
    }
}
