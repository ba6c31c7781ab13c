/*
 * City building whose definition comes from the dictionary's building table by Id, giving null
 * when the dictionary or table is absent or the id is unknown; with Id 0 it takes the definition
 * of the building data DataHelper finds for Key in CityId.
 */
#region

using System;

#endregion

namespace Data
{
    public class CityBuildingData : BuildingData
    {
        #region ctor

        public CityBuildingData(SimpleJson.JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        #endregion

        #region Properties

        public override DictionaryInfo.Building Building
        {
            get
            {
                if (Id != 0)
                {
                    if (CoreBase.Game.Dictionary == null || CoreBase.Game.Dictionary.Buildings == null) return null;
                    DictionaryInfo.Building result;
                    return CoreBase.Game.Dictionary.Buildings.TryGetValue(Id, out result) ? result : null;
                }
                BuildingData data = DataHelper.GetBuildingData(Key, CityId, false);
                return data != null ? data.Building : null;
            }
        }

        #endregion
    }
}
