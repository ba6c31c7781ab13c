/*
 * Extends the base tab strip with a method that builds an alliance chat tab button, unselected and
 * wired to the strip's click handler, using the strip's stored button prefab name when no prefab
 * name is given.
 */
using UnityEngine;

namespace Veltelix
{
	public class AllianceTabs : global::Tabs
	{
		
		#region Construction
		public AllianceTabs(string buttonPrefabName = null, string prefabName = null ) : base(buttonPrefabName, prefabName )
		{
		}
		#endregion
		
		#region Alliance Tab Stuff
		//---------------------------------------------------------------------------------------------------------------
		public virtual TabButton AddAllianceTab( string prefabName = null, string spriteIcon = "" )
		{
			var prfName = !string.IsNullOrEmpty(prefabName) ? prefabName : _buttonButtonPrefabName;
			// If neither name is set, no button is created and the caller gets null.
			if( string.IsNullOrEmpty(prfName) ) return null;

			var tbtn = new AllianceChatTabButton( prfName, null, spriteIcon );
			tbtn.Selected = false;
			AddChild(tbtn, -1);
			tbtn.Clicked 	+= ClickedHandler;
			return tbtn;
		}
		#endregion
	}
}
