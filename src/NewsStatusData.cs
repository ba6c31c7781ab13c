/*
 * Tracks news counts. NewsCount is read from "cnt" on demand, while the unread count is copied
 * from "nop" at construction. After that, ReadNew and ReadAll maintain the unread count locally
 * without touching the JSON.
 */
using Data;
using SimpleJson;

/// <summary>
/// Новость
/// </summary>

public class NewsStatusData : BaseData
{
    #region Fields

    private int _notReadedCount;
    #endregion

    #region Properties

    /// <summary>
    /// Кол-во непрочитанных новостей
    /// </summary>
    public int NotReadedCount
    {
        get { return _notReadedCount; }
    }

    /// <summary>
    /// Кол-во всех новостей
    /// </summary>
    public int NewsCount
    {
        get { return GetCachedInt("cnt"); }
    }
    #endregion

    #region Methods

    public void ReadNew(int nid)
    {
        // Drops the count by one per call and clamps it at zero. The count does not record which
        // items were already read.
        _notReadedCount--;
        if (_notReadedCount < 0)
            _notReadedCount = 0;
    }

    public void ReadAll()
    {
        _notReadedCount = 0;
    }
    #endregion

    #region Constructor

    public NewsStatusData(JSONNode data) : base(data)
    {
        _notReadedCount = GetCachedInt("nop");
    }

    #endregion
}
