/*
 * Carries one SocketEventData as an EventArgs payload, exposed read-only through Event.
 */
using System;

namespace Server
{
    public class SocketMessageEventArgs : EventArgs
    {
        public SocketMessageEventArgs(SocketEventData jo)
        {
            Event = jo;
        }

        public SocketEventData Event { get; private set; }
    }
}
