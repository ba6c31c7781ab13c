/*
 * Offers to end resource collection and bring the troop back. The block is visible only while the
 * march direction is OutboundReturn or FinishReturn. Its button sends a return request for the
 * march's city and timer key, then goes back a panel at once without waiting for a reply.
 */
using EZData;
using Data;
using Braredex.Vikings.Server.API;

public class MarchCancelReturnBlock : MarchControl
{
	public MarchCancelReturnBlock(MarchBaseData march) : base(march, "MarchCancel/ReturnBlock")
	{
	}

    public virtual void Click()
    {
        CoreBase.Server.March.Return(this.Data.CityId, MarchBase.TimerKey);
        PanelManager.Back();
    }

    readonly Property<string> _privateActionDescriptionProperty = new Property<string>();
    public Property<string> ActionDescriptionProperty
    {
        get { return _privateActionDescriptionProperty; }
    }
    public string ActionDescription
    {
        get { return ActionDescriptionProperty.GetValue(); }
        set { ActionDescriptionProperty.SetValue(value); }
    }
    readonly Property<string> _privateButtonLabelProperty = new Property<string>();
    public Property<string> ButtonLabelProperty
    {
        get { return _privateButtonLabelProperty; }
    }
    public string ButtonLabel
    {
        get { return ButtonLabelProperty.GetValue(); }
        set { ButtonLabelProperty.SetValue(value); }
    }

    protected override void CreateControls()
	{
        base.CreateControls();

        // Visibility is set before the texts; later march changes recheck it.
        UpdateData();
		ActionDescription = Language.Message.AbortCollectingResourcesAndReturnTroopToCity;
        ButtonLabel = Language.Common.Return;
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, string key)
	{
		UpdateData();
	}

    void UpdateData()
    {
        if (this.Data == null) return;
        Visible = MarchBase.Direction == MarchDirection.OutboundReturn || MarchBase.Direction == MarchDirection.FinishReturn;
    }

    /// <summary>
    /// Asks the parent panel to update whenever visibility flips, so the dialog layout accounts for
    /// the block appearing or disappearing.
    /// </summary>
    protected override void VisibleChanged()
    {
        base.VisibleChanged();

        ParentPanel.Update();
    }
}
