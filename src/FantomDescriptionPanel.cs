/*
 * Shaded dialog that shows an Attention caption and, over a modal background, a
 * FantomDescriptionBlock built from the panel data's "substate" value.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

internal class FantomDescriptionPanel : CompactDialog
{
    public FantomDescriptionPanel() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
    {
		base.CreateControls();
		this.AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.Message.Attention,null, 0), -1));
		ModalBackground modalBackground = this.AddChild<ModalBackground>(new ModalBackground(), -1);
		this.AddCompactControl(modalBackground.AddChild<FantomDescriptionBlock>(new FantomDescriptionBlock(this.Data.Get<int>("substate")), -1));
	}
}
