/*
 * Parses one login reward entry. It reads the id, then builds one award per present in the nested
 * presents.presents array through AwardBase.Create, in array order.
 */
namespace DictionaryInfo
{
    using System.Collections.Generic;

    using SimpleJson;

    public class LoginAward
    {
        public readonly List<AwardBase> List = new List<AwardBase>();

        public LoginAward(JSONNode data)
        {
            this.Id = data["_id"].AsInt;
            var presents = data["presents"]["presents"].AsArray;
            foreach (JSONNode present in presents)
            {
                this.List.Add(AwardBase.Create(present));
            }
        }

        public int Id { get; private set; }
    }
}
