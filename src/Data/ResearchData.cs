using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;

namespace Data
{
	/// <summary>
    /// Обычная модель исследования
	/// </summary>
	public class ResearchData : TimerData
	{
		#region Properties

		/// <summary>
		/// Тип исследования
		/// </summary>
		public ResearchType Type
		{
			get { return (ResearchType) GetCachedInt("rid"); }
		}

		/// <summary>
		/// Текущий уровень
		/// </summary>
		public int Level
		{
			get { return GetCachedInt("l"); }
		}

		/// <summary>
		/// Признак ассоциативного технологического исследования
		/// </summary>
        public virtual bool IsAllianceResearch { get; private set; }

        /// <summary>
        /// Тип ассоциативного исследования
        /// </summary>
        public AllianceResearchType AllianceResearchType
        {
            // Reads the same "rid" as Type, seen as an alliance research type.
            get { return (AllianceResearchType)GetCachedInt("rid"); }
        }

		/// <summary>
		/// Ключ очереди
		/// </summary>
		public string QueueKey
		{
			get { return GetCachedString("ekk"); }
		}

		/// <summary>
		/// timer key
		/// </summary>
		public override string TimerKey
		{
			get { return QueueKey; }
		}

		/// <summary>
		/// исследование
		/// </summary>
        public virtual DictionaryInfo.Research Research
		{
            // Null when the research type is missing from the dictionary.
            get { return CoreBase.Game.Dictionary.Research.ContainsKey(Type) ? CoreBase.Game.Dictionary.Research[Type] : null; }
		}

		#endregion

		#region Constructor

	    public ResearchData(JSONNode data, DateTime receiveTime)
			: base(data, receiveTime)
		{
			
		}

	    #endregion
	}
	
	/// <summary>
	/// Класс данных содержащихся в событии об исследовании
	/// </summary>
	public class ResearchEventData
	{
		#region Properties

		/// <summary>
		/// Список данных об исследовании
		/// </summary>
		public List<ResearchData> List = new List<ResearchData>(); 

		#endregion

		#region Constructor

		/// <summary>
		/// When both "rsc" and "rsq" are present, "rsq" wins because it is read second.
		/// </summary>
		public ResearchEventData(SocketEventData data)
		{
            JSONArray researches = null;

            // Проверка наличия полей с информацией об исследованиях
		    if (data.Data.ContainsKey("rsc"))
            {
                researches = data.Data["rsc"].AsArray;
            }

		    if (data.Data.ContainsKey("rsq"))
            {
                researches = data.Data["rsq"].AsArray;
            }

            // With neither key present, List stays empty.
            if (researches == null)
            {
                return;
            }

            foreach (JSONNode researchData in researches)
                List.Add(new ResearchData(researchData, data.ReceiveTime));
        }

		#endregion
	}
}
