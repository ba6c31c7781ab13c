// Stand-in for the JSON reader that the Adjust SDK for Unity ships (com.adjust.sdk.JSON). It reads
// JSON the same way as SimpleJson, so parsing is handed to the SimpleJson stand-in.
using SimpleJson;

namespace com.adjust.sdk
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return SimpleJson.JSON.Parse(text);
        }
    }
}
