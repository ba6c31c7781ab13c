/*
 * Reuses the global ProfileInfoBlock unchanged, except that after the base controls are built it
 * sets the change-name label to a common localized string.
 */
using Data;
using UnityEngine;

namespace Veltelix
{
    public class ProfileInfoBlock : global::ProfileInfoBlock
    {
        public ProfileInfoBlock(UserStatistic userStatistic, string prefab = null) : base(userStatistic, prefab)
        {
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            // Assigned after the base call, so this value replaces any label the base method set.
            ChangeNameLabel = Language.Common.ChangeName;
        }
    }
}
