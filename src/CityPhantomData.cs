/*
 * Wraps a phantom city's JSON and exposes its map position, building one Point from x, y and kid
 * on first read and reusing it afterwards.
 */
using SimpleJson;
#region

using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

#endregion

public class CityPhantomData : Data.BaseData
{
    private Point _point;
    #region ctor

    public CityPhantomData(JSONNode data) : base(data)
    {
    }

    #endregion

    #region Properties

    public Point Point
    {
        get { return _point ?? (_point = new Point(GetCachedInt("x"), GetCachedInt("y"), GetCachedInt("kid"))); }
    }

    #endregion
}
