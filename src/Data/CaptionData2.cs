using SimpleJson;

namespace Data
{
    /// <summary>
    /// A text in one language, as the engineering works gifts carry them: "l" the language, "t" the
    /// text.
    /// </summary>
    public class CaptionData2 : BaseData
    {
        public CaptionData2(JSONNode data) : base(data)
        {
        }

        public string Language
        {
            get { return GetCachedString("l"); }
        }

        public string Caption
        {
            get { return GetCachedString("t"); }
        }
    }
}
