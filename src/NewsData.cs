/*
 * One news item. Id, image link and date are read on demand by key, and caption and descriptions
 * are picked from per-language arrays by matching each entry's "l" to
 * LanguageInitializer.currentLang. Readed is copied from "r" once at construction and then kept as
 * a local settable flag. CompareTo orders by Date, newest first.
 */
using Data;
using SimpleJson;

/// <summary>
/// Новость
/// </summary>

public class NewsData : BaseData, System.IComparable
{
    #region Properties

    /// <summary>
    /// id
    /// </summary>
    public int Id
    {
        get { return GetCachedInt("nid"); }
    }

    /// <summary>
    /// Ссылка на картинку новости
    /// </summary>
    public string ImageUrl
    {
        get { return GetCachedString("img"); }
    }

    /// <summary>
    /// Прочитано ли
    /// </summary>
    public bool Readed { get; set; }

    /// <summary>
    /// Дата
    /// </summary>
    public uint Date
    {
        get { return GetCachedUInt("d"); }
    }

    /// <summary>
    /// Кепшн - то, что отображается в списке
    /// </summary>
    public string Caption
    {
        get
        {
            // Returns the text of the first entry whose language matches. There is no fallback
            // language, so no match gives an empty string.
            foreach (JSONNode node in _data["cap"].AsArray)
                if (node["l"].Value.Equals(LanguageInitializer.currentLang))
                    return node["t"].Value;

            return string.Empty;
        }
    }

    /// <summary>
    /// Кратное описание
    /// </summary>
    public string ShortDescription
    {
        get
        {
            // Same language lookup, over the "sds" array.
            foreach (JSONNode node in _data["sds"].AsArray)
                if (node["l"].Value.Equals(LanguageInitializer.currentLang))
                    return node["t"].Value;

            return string.Empty;
        }
    }

    /// <summary>
    /// Полное описание
    /// </summary>
    public string FullDescription
    {
        get
        {
            // Same language lookup, over the "des" array.
            foreach (JSONNode node in _data["des"].AsArray)
                if (node["l"].Value.Equals(LanguageInitializer.currentLang))
                    return node["t"].Value;

            return string.Empty;
        }
    }
    #endregion

    #region Constructor

    public NewsData(JSONNode data) : base(data)
    {
        Readed = GetCachedBool("r");
    }

    #endregion

    #region IComparable

    public int CompareTo(object obj)
    {
        // Compares the other date to this one, reversing the usual order, so an item dated 200
        // sorts before one dated 100. A non-NewsData argument throws InvalidCastException.
        return ((NewsData)obj).Date.CompareTo(Date);
    }

    #endregion
}
