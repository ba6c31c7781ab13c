/*
 * An empty class whose constructor takes the server controller but neither stores it nor registers
 * listeners.
 */
using System.Runtime.CompilerServices;





using System;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Server
{
    public class ArmorPlugin

    {
        public ArmorPlugin(ServerController server)
        {
        }


    }
}
