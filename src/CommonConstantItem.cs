/*
 * Holds one constant from JSON: the integer "key" becomes a CommonConstants value and "value" is
 * read as a float.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class CommonConstantItem
{
    public CommonConstantItem(JSONNode data)
    {
        Key = (CommonConstants) data["key"].AsInt;
        Value = data["value"].AsFloat;
    }

    public CommonConstants Key { get; private set; }
    public float Value { get; private set; }
}
