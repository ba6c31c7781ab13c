/*
 * Holds one builder's settings from JSON: its id and three flags, with Sale read from the
 * "enabled" key and EventEnabled from "evenEnabled".
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class Builder
    {
        public Builder(JSONNode data)
        {
            Id = data["id"].AsInt;
            Sale = data["enabled"].AsBool;
            EventEnabled = data["evenEnabled"].AsBool;
            MoneyEnabled = data["moneyEnabled"].AsBool;
        }

        public int Id { get; private set; }
        public bool Sale { get; private set; }
        public bool EventEnabled { get; private set; }
        public bool MoneyEnabled { get; private set; }
    }
}
