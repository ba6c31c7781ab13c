/*
 * An empty class whose constructor takes the server controller but does nothing with it, so
 * creating one has no effect.
 */
using System.Runtime.CompilerServices;





using System;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Server
{
    public class BlackMarketPlugin

    {
        public BlackMarketPlugin(ServerController server)
        {
        }


    }
}
