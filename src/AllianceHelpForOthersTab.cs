/*
 * Lists help requests from other alliance members under the help-all control, or a placeholder
 * when there are none. FillData rebuilds all children each time it runs, under LockUpdate, and
 * AllianceHelpPanelContent calls it again whenever the request list changes.
 */
using System.Collections.Generic;
using Data;

public class AllianceHelpForOthersTab : DynamicControl
{
    private AllianceHelpAllContent _helpAllControl;

    private NoBlock _noBlock;

    public AllianceHelpForOthersTab()
        : base("EmptyControlWithBackground")
    {	
	}

	/// <summary>
	/// Null whenever the request list is empty; CleanScroll and InitScroll keep that rule.
	/// </summary>
	protected Scroll Scroll { get; set; }

	protected override void CreateControls()
	{
		base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

		FillData();
	}

    public void FillData()
    {
        LockUpdate(true);

        CleanChilds();
        // CleanChilds removed the old placeholder, so the reference is dropped to match.
        _noBlock = null;

        TopBorder();
        AddTopSpacing();

        InitScroll();

        AddChild(_helpAllControl = IoCSetup.Resolve<AllianceHelpAllContent>(), -1);

        AddBottomSpacing();
        
        List<AllianceHelpRequestData> data = CoreBase.Game.User.AllianceHelpRequests;
        // Empty list: the scroll goes, a placeholder is inserted before the help-all control and
        // takes the free height, and help-all is disabled.
        if (data.Count == 0)
        {
        	CleanScroll();
        	
            if (_noBlock == null)
            {
                AddChild(_noBlock = new NoBlock(Language.Alliance_PlayerIn_HelpClan_Screen.RequestsForAssistanceNo), _helpAllControl);
            }

            _noBlock.IsFlexibleHeight = true;

            if (_helpAllControl != null)
            {
                _helpAllControl.HelpAllEnabled = false;
            }
        }

        else
        {
            if (_noBlock != null)
            {
                _noBlock.Clean();
            }

            _noBlock = null;

            if (Scroll == null)
            {
				InitScroll(_helpAllControl);
            }

           	// One row per request, in list order; rows are built once and replaced on the next
           	// FillData.
           	for (int i = 0; i < data.Count; i++)
            {
                Scroll.AddChild(new AllianceHelpListItem(data[i]));
            }

            if (_helpAllControl != null)
            {
                _helpAllControl.HelpAllEnabled = true;
            }
        }
        
        if(Scroll != null)
        {
        	// The scroll's update is queued for the next frame, and LockUpdate(false) then runs at
        	// once.
        	Helper.Wait1Frame(Scroll.Update);
        }
        LockUpdate(false);
    }

	protected virtual void InitScroll(DynamicControl beforeControl = null)
	{
		Scroll = new Scroll();
        if(beforeControl != null)
        {
        	AddChild(Scroll, beforeControl);
        }
        else
        {
        	AddChild(Scroll);	
        }
	}

	protected virtual void CleanScroll()
	{
		if(Scroll != null)
		{
			Scroll.Clean();
		}
		
		Scroll = null;
	}

    protected virtual void TopBorder()
    { }

    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(16));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(12));
    }
}
