using SimpleJson;

namespace Data
{
    /// <summary>
    /// A competition's result in a system mail: "cpt" caption by language [{"l", "t"}], "img"
    /// image, "pts" points, "plc" place, "prs" presents.
    /// </summary>
    public class CompetitionMailData : BaseData
    {
        public CompetitionMailData(JSONNode data) : base(data)
        {
        }

        public string ImageURL
        {
            get { return GetCachedString("img"); }
        }

        public double Points
        {
            get { return GetCachedDouble("pts"); }
        }

        public int Place
        {
            get { return GetCachedInt("plc"); }
        }

        public ArrayData<PresentData> Presents
        {
            get { return GetCached<ArrayData<PresentData>>("prs"); }
        }

        /// <summary>
        /// The caption in the current language, else the first one, else an empty string.
        /// </summary>
        public string GetCaption()
        {
            JSONArray captions = Contains("cpt") ? GetJsonNode("cpt").AsArray : null;
            if (captions == null || captions.Count == 0)
            {
                return string.Empty;
            }
            for (int i = 0; i < captions.Count; i++)
            {
                if (captions[i]["l"].Value == LanguageInitializer.currentLang)
                {
                    return captions[i]["t"].Value;
                }
            }
            return captions[0]["t"].Value;
        }
    }
}
