/*
 * Holds the two conditions under which something can be obtained, one real and one virtual, and
 * parses them from JSON. Parse looks first inside the container key and then at a top-level
 * obtains node. It returns null when neither yields an array.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class Obtains
    {
        public const int VIRTUAL = 1;

        public const int REAL = 2;

        public Obtains(Condition r, Condition v)
        {
            this.Real = r;
            this.Virtual = v;
        }

        public Condition Real { get; private set; }

        public Condition Virtual { get; private set; }

        /// <summary>
        /// The key parameter lets callers name a different container and defaults to
        /// obtainsContainer.
        /// </summary>
        public static Obtains Parse(JSONNode data, string key = "obtainsContainer")
        {
            JSONNode obtainsNode = null;
            var cont = data[key];
            if (cont != null)
            {
                obtainsNode = cont["obtains"];
            }

            if (obtainsNode == null)
            {
                obtainsNode = data["obtains"];
            }

            if (obtainsNode == null)
            {
                return null;
            }

            var obtains = obtainsNode.AsArray;
            if (obtains == null)
            {
                return null;
            }

            Condition realObtain = null;
            Condition virtualObtain = null;
            for (int i = 0, count = obtains.Count; i < count; i++)
            {
                JSONNode node = obtains[i];
                var type = (ObtainType)(node.ContainsKey("obtainType") ? node["obtainType"].AsInt : node["obtainId"].AsInt);
                // Only the first Virtual entry and the first Real entry count, and later ones of
                // the same type are skipped. A type that never appears leaves its side null.
                if (type == ObtainType.Virtual && virtualObtain == null)
                {
                    virtualObtain = Condition.Create(node);
                }

                if (type == ObtainType.Real && realObtain == null)
                {
                    realObtain = Condition.Create(node);
                }
            }

            return new Obtains(realObtain, virtualObtain);
        }

        public override string ToString()
        {
            return string.Format("Obtains:\n    real='{0}',\n    virtual='{1}'", this.Real, this.Virtual);
        }
    }
}
