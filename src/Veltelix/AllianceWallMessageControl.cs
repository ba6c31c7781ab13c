/*
 * Places the icon block and message, widening the message into space a hidden checkbox or remove
 * button frees.
 */
using UnityEngine;

namespace Veltelix
{
	public class AllianceWallMessageControl : global::AllianceWallMessageControl
	{
		#region constructor
		public AllianceWallMessageControl(int allianceId, Data.AllianceWallMessageData messageData) : 
			base(allianceId, messageData)
		{
    	}
    	#endregion constructor
	
		#region protected methods
		protected override void SetWidgetsPositionAndSize(bool checkboxEnable, bool removeButtonEnable)
		{
            // Base width of 540 suits both controls shown; the branches below only add to it.
            this.MessageWidth = 540;
		
    		if (checkboxEnable)
    		{
    			this.IconBlockPosition = new Vector3(75, -13);
    			this.MessagePosition = new Vector3(154, -52);
    		}
    		else
    		{
    			this.IconBlockPosition = new Vector3(8, -13);
    			this.MessageWidth = this.MessageWidth + 70;
    			this.MessagePosition = new Vector3(87, -52);
    		}
    		if (!removeButtonEnable)
    		{
    			// With both controls hidden the width becomes 540 + 70 + 45 = 655.
    			this.MessageWidth = this.MessageWidth + 45;
    		}
		}
		#endregion protected methods
		
	}
}
