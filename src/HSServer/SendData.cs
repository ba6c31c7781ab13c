/*
 * Pairs a plugin ID byte with a byte array payload.
 */
namespace HSServer
{
    internal class SendData
    {
        public SendData(byte pluginID, byte[] data)
        {
            PluginID = pluginID;
            Data = data;
        }

        public byte PluginID;

        public byte[] Data;
    }
}
