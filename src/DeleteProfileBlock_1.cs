/*
 * Confirmation dialog for deleting the player's profile. CreateControls fills a warning text, a
 * prompt and Yes/No captions. ClickDeleteProfile closes the dialog and then asks PanelManager to
 * delete the profile. ClickCancel only closes it.
 */
using EZData;

public class DeleteProfileBlock_1 : DynamicControl
{
	/// <summary>
	/// Holds the long warning that all game progress is removed; Label_2 holds the shorter prompt.
	/// </summary>
	private readonly Property<string> _privateLabel_1Property = new Property<string>();
	public Property<string> Label_1Property
	{
		get
		{
			return _privateLabel_1Property;
		}
	}
	public string Label_1
	{
		get
		{
			return Label_1Property.GetValue();
		}
		set
		{
			Label_1Property.SetValue(value);
		}
	}
	private readonly Property<string> _privateLabel_2Property = new Property<string>();
	public Property<string> Label_2Property
	{
		get
		{
			return _privateLabel_2Property;
		}
	}
	public string Label_2
	{
		get
		{
			return Label_2Property.GetValue();
		}
		set
		{
			Label_2Property.SetValue(value);
		}
	}
	private readonly Property<string> _privateDeleteCaptionProperty = new Property<string>();
	public Property<string> DeleteCaptionProperty
	{
		get
		{
			return _privateDeleteCaptionProperty;
		}
	}
	public string DeleteCaption
	{
		get
		{
			return DeleteCaptionProperty.GetValue();
		}
		set
		{
			DeleteCaptionProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateCancelCaptionProperty = new Property<string>();
	public Property<string> CancelCaptionProperty
	{
		get
		{
			return _privateCancelCaptionProperty;
		}
	}
	public string CancelCaption
	{
		get
		{
			return CancelCaptionProperty.GetValue();
		}
		set
		{
			CancelCaptionProperty.SetValue(value);
		}
	}

    public DeleteProfileBlock_1() : base("BuildingsPanel/Castle/DeleteProfileDialog_1")
	{
	}

	/// <summary>
	/// The dialog is closed first so the deletion flow starts from the previous panel; the argument
	/// 1 is passed to DeleteUserProfile as is.
	/// </summary>
	public void ClickDeleteProfile()
	{
		PanelManager.Back();
		PanelManager.DeleteUserProfile(1);
	}

	public void ClickCancel()
	{
		PanelManager.Back();
	}

	/// <summary>
	/// Texts are set after base creation so the bound labels exist when their properties change.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		Label_1 = Language.Message.DeletingPlayerProfileMeansCompleteRemovalOfAllGameAchievementsAfterwardsYouHaveToStartDevelopmentAnewYouSureYouWantToDeleteProfile;
		Label_2 = Language.Message.DeleteProfileOfPlayer;
		DeleteCaption = Language.Common.Yes;
		CancelCaption = Language.Common.Noo;
	}
}
