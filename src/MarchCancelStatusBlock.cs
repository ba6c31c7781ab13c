/*
 * Heads the cancel-march dialog with the march status text and a confirmation question. Both are
 * filled on creation and refreshed on each march change. When the march is removed, or updated
 * into Finish or Returned, the block goes back one panel instead of refreshing.
 */
using EZData;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;

public class MarchCancelStatusBlock : MarchInfoBase
{
	public MarchCancelStatusBlock(MarchBaseData march) : base(march, "MarchCancel/StatusBlock")
	{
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
    readonly Property<string> _privateQuestionDescriptionProperty = new Property<string>();
    public Property<string> QuestionDescriptionProperty
    {
        get { return _privateQuestionDescriptionProperty; }
    }
    public string QuestionDescription
    {
        get { return QuestionDescriptionProperty.GetValue(); }
        set { QuestionDescriptionProperty.SetValue(value); }
    }

    protected override void CreateControls()
	{
        base.CreateControls();

		UpdateTime();
		UpdateData();
	}

	/// <summary>
	/// For example, an Update whose direction becomes Returned closes the panel, while an Update
	/// that is still Outbound only refreshes.
	/// </summary>
	protected override void MarchChanged(UpdateTypes type, int cityId, string key)
	{
		if (type == UpdateTypes.Remove || (type == UpdateTypes.Update && (MarchBase.Direction == MarchDirection.Finish || MarchBase.Direction == MarchDirection.Returned)))
		{
			PanelManager.Back();
			return;
		}
		UpdateData();
	}

	/// <summary>
	/// Outbound and Finish share the travel-time text, and both return directions share the
	/// collecting text. Any other direction keeps the previous text. The question is set in every
	/// case.
	/// </summary>
	protected override void UpdateDescription()
	{
        switch (MarchBase.Direction)
        {
            case MarchDirection.Outbound:
                ActionDescription = Language.CommandCenter_Dialog.TroopWillReachTargetOfMarchWhithin;
                break;
            case MarchDirection.FinishReturn:
            case MarchDirection.OutboundReturn:
                ActionDescription = Language.Message.TillEndOfCollectingResourcesLeft;
                break;
            case MarchDirection.Finish:
                ActionDescription = Language.CommandCenter_Dialog.TroopWillReachTargetOfMarchWhithin;
                break;
        }
        QuestionDescription = Language.CommandCenter_Dialog.YouSureYouWantToReturnWarriorsBackToCity;
    }
}
