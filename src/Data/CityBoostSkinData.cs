/*
 * Timed city skin boost whose Skin is looked up once, in the constructor, in the dictionary's city
 * skins by "sid"; it stays null when that id is unknown.
 */
#region

using System;
using SimpleJson;

#endregion

namespace Data
{
    public class CityBoostSkinData : TimerData
    {
        #region ctor

        public CityBoostSkinData(JSONNode data, DateTime recieveTime) : base(data, recieveTime)
        {
            DictionaryInfo.CityBoostSkin skin;
            if (CoreBase.Game.Dictionary.CitySkins.TryGetValue(data["sid"].AsInt, out skin))
            {
                Skin = skin;
            }
        }

        #endregion

        #region Properties

        public DictionaryInfo.CityBoostSkin Skin { get; set; }

        #endregion

        /// <summary>
        /// Merges new timer fields through Update; Skin keeps the value found in the constructor.
        /// </summary>
        public void UpdateCurrentSkin(JSONNode data, DateTime recieveTime)
        {
            Update(new TimerData(data, recieveTime));
        }
    }
}
