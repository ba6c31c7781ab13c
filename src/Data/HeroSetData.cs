using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A set of the hero (skills and armour of its own). Keys: "sid" id, "nm" name, "fp"/"fpm"
    /// free points and free monster points, "skl" skills [{"k": skill id, "v": level}], "arm" the
    /// armour worn.
    /// </summary>
    public class HeroSetData : BaseData
    {
        private Dictionary<int, int> _skills;

        public HeroSetData(JSONNode data) : base(data)
        {
        }

        public int SetId
        {
            get { return GetCachedInt("sid"); }
        }

        public string Name
        {
            get { return GetCachedString("nm"); }
        }

        public int FreePoints
        {
            get { return GetCachedInt("fp"); }
        }

        public int FreeMonsterPoints
        {
            get { return GetCachedInt("fpm"); }
        }

        public Dictionary<int, int> Skills
        {
            get { return _skills ?? (_skills = HeroData.ReadSkills(_data, "skl")); }
        }

        public ArrayData<ArmorData> Armors
        {
            get { return GetCached<ArrayData<ArmorData>>("arm"); }
        }

        public override void Update(BaseData data)
        {
            base.Update(data);
            _skills = null;
        }
    }
}
