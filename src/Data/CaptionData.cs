using SimpleJson;

namespace Data
{
    /// <summary>
    /// A text in one language: "l" the language, "t" the text.
    /// </summary>
    public class CaptionData : BaseData
    {
        public CaptionData(JSONNode data) : base(data)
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
