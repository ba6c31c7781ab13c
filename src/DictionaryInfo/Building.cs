using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using UnityEngine;

namespace DictionaryInfo
{
    /// <summary>
    /// Информация о постройке.
    /// </summary>
    public abstract class Building
    {
        /// <summary>
        /// Keyed by fraction id; subclasses fill it in.
        /// </summary>
        public Dictionary<int, string> StoreIcons = new Dictionary<int, string>();
        public readonly Dictionary<int, BuildingLevel> Levels = new Dictionary<int, BuildingLevel>();

        /// <summary>
        /// The caller names the JSON field for the placement type, because building kinds store it
        /// under different keys.
        /// </summary>
        protected Building(JSONNode data, string placementTypeKey)
        {
            Id = data["id"].AsInt;
            Name = data["name"].Value;
            PlacementType = (PlacementType)data[placementTypeKey].AsInt;
            CityType = (CityType)data["cityType"].AsInt;
            // A subclass may overwrite this after parsing its levels.
            MaxLevel = data["maxLevel"].AsInt;
            Category = (BuildingCategory)data["category"].AsInt;
            Movable = data["movable"].AsBool;
            Removable = data["removable"].AsBool;
            Singleton = data["singleton"].AsBool;
            SortId = data["sortId"].AsInt;
        }

        /// <summary>
        /// Идентификатор.
        /// </summary>
        public int Id { get; protected set; }

        /// <summary>
        /// Название постройки.
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Тип размещения постройки.
        /// </summary>
        public PlacementType PlacementType { get; protected set; }

        /// <summary>
        /// Тип города в котором располагается постройка.
        /// </summary>
        public CityType CityType { get; protected set; }
        
        /// <summary>
        /// Максимальный уровень постройки.
        /// </summary>
        public int MaxLevel { get; protected set; }

        /// <summary>
        /// Категория постройки.
        /// </summary>
        public BuildingCategory Category { get; protected set; }

        /// <summary>
        /// Можно ли перемещать постройку.
        /// </summary>
        public bool Movable { get; protected set; }

        /// <summary>
        /// Можно ли удалить постройку.
        /// </summary>
        public bool Removable { get; protected set; }

        /// <summary>
        /// Постройка может быть только одна.
        /// </summary>
        public bool Singleton { get; protected set; }

        /// <summary>
        /// Порядок сортировки.
        /// </summary>
        public int SortId { get; protected set; }

        /// <summary>
        /// Тип постройки.
        /// </summary>
        public BuildingType Type { get; protected set; }

        /// <summary>
        /// Тип альянсового здания.
        /// </summary>
        public AllianceBuildingType AllianceBuildingType { get; protected set; }

        /// <summary>
        /// Zero means no alliance building type, so any nonzero value marks an alliance building.
        /// </summary>
        public bool IsAllianceBuilding
        {
            get { return AllianceBuildingType != 0; }
        }
    }
}
