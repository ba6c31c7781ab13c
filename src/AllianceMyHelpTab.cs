/*
 * Lists the player's running building and research processes as MyHelpRequestItem rows, or a
 * placeholder when none run. CreateControls builds the fixed layout once; FillData, rerun by
 * AllianceHelpPanelContent on queue changes, refills only the list.
 */
using Data;

public class AllianceMyHelpTab : DynamicControl
{
    private Scroll _scroll;
    private NoBlock _noBlock;

    public AllianceMyHelpTab()
        : base("EmptyControlWithBackground")
    {    
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        TopBorder();
        AddTopSpacing();

        AddChild(new DynamicControl("AlliancePanel/ItemsCaption"));

        _scroll = AddChild<Scroll>();

        AddBottomSpacing();

        FillData();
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

    public void FillData()
    {
        LockUpdate(true);

        // Reuses the scroll when present; after an empty list has left it null, a new one is
        // appended after the existing children.
        if (_scroll != null)
        {
            _scroll.CleanChilds();
        }
        else
        {
            AddChild(_scroll = new Scroll());
        }

        // Buildings of the current city come first, then research.
        if (CoreBase.Game.User.CurrentCity.BuildingsQueue.Count > 0)
        {
            foreach (var item in CoreBase.Game.User.CurrentCity.BuildingsQueue)
            {
				_scroll.AddChild(new MyHelpRequestItem(item.Value));
			}
        }
        if (CoreBase.Game.User.ResearchQueue.Count > 0)
        {
            foreach (var item in CoreBase.Game.User.ResearchQueue)
            {
				_scroll.AddChild(new MyHelpRequestItem(item.Value));
			}
        }

        // Empty: the scroll is removed and the placeholder is added once and takes the free
        // height; otherwise any placeholder is removed.
        if (_scroll.ChildCount == 0)
        {
            if (_scroll != null)
            {
                _scroll.Clean();
            }

            _scroll = null;

            if (_noBlock == null)
            {
                AddChild(_noBlock = new NoBlock(Language.Alliance_PlayerIn_HelpClan_Screen.RunningProcessesAtMomentNo));
            }

            _noBlock.IsFlexibleHeight = true;
        }
        else
        {
            if (_noBlock != null)
            {
                _noBlock.Clean();
            }

            _noBlock = null;
        }

        if (_scroll != null)
        {
            // Scroll update is queued for the next frame, as in the other tab.
            Helper.Wait1Frame(_scroll.Update);
        }

        LockUpdate(false);
    }
}
