/*
 * Shows the alliance battle mail list, and on a click hides it and opens a details view for that
 * mail. `_current` tracks the shown mail. Prev and Next rebuild the details on its list
 * neighbours, `FrameUpdate` refreshes their navigation each frame, and `Back` closes the details
 * before it lets the base go back.
 */
using Data;
using EZData;
using SimpleJson;

public class AllianceBattleMailPanel : CaptionPanel
{
	private AllianceBattleMailList _list;
	private AllianceBattleMailDetails _details;
	private MailData _current;

	public AllianceBattleMailPanel (){
	}

	public override bool Back()
	{
		// When details are open, `Back` is consumed here: it closes them, shows the list again and
		// returns true.
		if (_details == null)
		{
			return base.Back();
		}

		_details.Clean();
		_details = null;
		_list.Visible = true;
		return true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
		Caption = Language.Alliance_PlayerIn_BattlesOfClanParticipants_Screen.Win_Name;
		TopBorder();

		_list = this.AddChild(IoCSetup.Resolve<AllianceBattleMailList>());
		_list.Clicked += ReportClickedHandler;
	}

	protected virtual void TopBorder()
	{

	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();

		// Navigation needs the list, open details and a current mail together; until a report is
		// clicked this does nothing.
		if (_list == null || _details == null || _current == null)
		{
			return;
		}

		Data.MailData prev = _list.GetPrev(_current);
		Data.MailData next = _list.GetNext(_current);

		_details.UpdateNavigation(prev, next);
	}

	private void CreateDetails(Data.MailData data)
	{
		// A null neighbour, as at either end of the list, keeps the current details open.
		if (data == null)
		{
			return;
		}

		_current = data;

		if (_details != null)
		{
			// The old view is unhooked before `Clean`, so its buttons can no longer call back into
			// this panel.
			_details.PrevClicked -= PrevClickedHandler;
			_details.NextClicked -= NextClickedHandler;
			_details.Clean();
		}

		_details = IoCSetup.Resolve<AllianceBattleMailDetails>(_current as Data.ReportMailData);
		_details.PrevClicked += PrevClickedHandler;
		_details.NextClicked += NextClickedHandler;

		AddChild(_details);

		Update();
	}

	private void ReportClickedHandler(Data.MailData reportMailData)
	{
		_list.Visible = false;
		CreateDetails(reportMailData);
	}

	private void PrevClickedHandler()
	{
		if (_list == null || _details == null || _current == null)
		{
			return;
		}

		CreateDetails(_list.GetPrev(_current));

	}

	private void NextClickedHandler()
	{
		if (_list == null || _details == null || _current == null)
		{
			return;
		}

		CreateDetails(_list.GetNext(_current));
	}

}
