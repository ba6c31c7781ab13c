/*
 * Extends Level with hero-specific fields read from JSON; obtains are set separately through
 * InitObtains after construction.
 */
using SimpleJson;

namespace DictionaryInfo
{
	public class HeroLevel : Level
	{
		public HeroLevel(JSONNode data) : base(data)
		{
			LevelId = data["levelId"].AsInt;
			PointsMonstr = data["pointsMonstr"].AsInt;
			Value = data["value"].AsFloat;
		}

		public int LevelId { get; private set; }

		public int PointsMonstr { get; private set; }

		public float Value { get; private set; }

		/// <summary>
		/// Passing null clears Obtains; HeroSkill passes a node only for level 1.
		/// </summary>
		public void InitObtains(JSONNode data = null)
		{
			if (data == null)
			{
				Obtains = null;
				return;
			}
			
			Obtains = DictionaryInfo.Obtains.Parse(data, "obtainsContainer");
		}
	}
}
