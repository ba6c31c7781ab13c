/*
 * Material entry: an id plus per-class counts parsed from "cls" into a dictionary, both at
 * construction and on every Update.
 */
using System.Collections.Generic;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
    public class MaterialData : BaseData
        {
            /// <summary>
            /// Keys are material classes and values are their counts; an entry is only ever
            /// overwritten, never removed.
            /// </summary>
            public readonly Dictionary<MaterialClassType, int> Classes = new Dictionary<MaterialClassType, int>();

        public MaterialData(JSONNode data) : base(data)
        {
            UpdateData();
        }

        public int MaterialId
        {
            get { return GetCachedInt("mid"); }
        }

        /// <summary>
        /// The "cls" array is re-read after base.Update. Classes absent from the new array keep
        /// their earlier counts.
        /// </summary>
        public override void Update(BaseData data)
        {
            base.Update(data);
            UpdateData();
        }

        private void UpdateData()
        {
            var classes = GetJsonNode("cls").AsArray;
            if (classes == null) return;
            foreach (var item in classes)
            {
                // A class id repeated in the array keeps the last count.
                Classes[(MaterialClassType)item["cid"].AsInt] = item["c"].AsInt;
            }
        }
    }
}
