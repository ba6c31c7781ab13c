/*
 * Vertical content of the research-in-progress dialog, laid out according to how many researches
 * are queued. UpdatePanel shows one info block, the "or" block and the hire offer for one
 * research, or two info blocks for two or more. It then appends spacing, the close button and the
 * bottom border. Child controls are cached in fields and reused across rebuilds. A change to the
 * instant-complete boost triggers a rebuild, so Clean must run to drop that subscription.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchIsInProgressWithSecondResearcherContent : DynamicControl
{
    /// <summary>
    /// Number of info blocks placed by the last rebuild, 1 or 2. It is left unchanged when the
    /// queue is empty or the dialog closes for the boost.
    /// </summary>
    public int ShowedItemsCount { get; private set; }
    private ResearchInProcessBlock _firstBlock;
    private ResearchInProcessBlock _secondBlock;
    private HireSecondResearcherBlock _hireSecondResearcherBlock;
    private ResearchInProgressOrBlock _orBlock;
    private ResearchInProgressCloseButton _closeButton;
    private VBorderSpacingControl _spacing;
    private VBorderSpacingControl _twoBlocksSpacing;

    public ResearchIsInProgressWithSecondResearcherContent() : base(null)
    {
    }

    /// <summary>
    /// Empty hooks where derived content adds borders and spacing without changing the order of
    /// children.
    /// </summary>
    protected virtual void AddTopBorder()
    {
    }

    protected virtual void AddDescriptionSpacing()
    {
    }

    protected virtual void AddBottomBorder()
    {
    }

    /// <summary>
    /// Derived content can change the 16-unit gap above the close button here. The result is cached
    /// in _spacing, so this runs once.
    /// </summary>
    protected virtual VBorderSpacingControl CreateBeforeCloseButtonSpacing()
    {
        return new VBorderSpacingControl(16);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _layoutType = LayoutType.Vertical;

        AddTopBorder();

        AddChild<ResearchInProgressDesription>();

        AddDescriptionSpacing();

        UpdatePanel();

        CoreBase.Game.UserManager.BoostChanged += UserManagerOnBoostChanged;
    }

    /// <summary>
    /// Rebuilds only when the changed boosts include instant research completion; the break keeps a
    /// duplicate entry from causing a second rebuild.
    /// </summary>
    private void UserManagerOnBoostChanged(UpdateTypes type, List<BoostType> data)
    {
        foreach (var boost in data)
        {
            if (boost == BoostType.CompleteResearchInstantly)
            {
                UpdatePanel();
                Update();
                break;
            }
        }
    }

    public override void Clean()
    {
        // Removes the handler added in CreateControls; without this, the user manager would keep
        // calling UpdatePanel on a cleaned control.
        CoreBase.Game.UserManager.BoostChanged -= UserManagerOnBoostChanged;

        base.Clean();
    }

    private void UpdatePanel()
    {
        // An empty queue closes the dialog, but only while that dialog panel is open, and the Back
        // call waits three frames.
        if (CoreBase.Game.User.ResearchQueue.Count == 0 && PanelManager.Instance.GetPanel<ResearchIsInProcessDialog>() != null)
        {
            Helper.WaitFrame(3, () => PanelManager.Back());
        }

        if (CoreBase.Game.User.ResearchQueue.Count == 1)
        {
            Data.BoostData boostData;
            // If the user holds the instant-complete boost, a single queued research closes the
            // dialog after three frames and returns before the close button is added.
            if (!CoreBase.Game.User.Boosts.TryGetValue(BoostType.CompleteResearchInstantly, out boostData))
            {
                foreach (var data in CoreBase.Game.User.ResearchQueue)
                {
                    showOneInfoBlock(data.Value);
                    break;
                }
            }
            else
            {
                Helper.WaitFrame(3, () => PanelManager.Back());
                return;
            }
        }
        else if (CoreBase.Game.User.ResearchQueue.Count > 1)
        {
            // Queue values are copied in enumeration order and only the first two get blocks, so a
            // third queued research is not shown.
            var list = new List<Data.ResearchData>();
            foreach (var data in CoreBase.Game.User.ResearchQueue)
            {
                list.Add(data.Value);
            }
            showTwoInfoBlocks(list[0], list[1]);
        }

        if (_closeButton == null)
        {
            _closeButton = new ResearchInProgressCloseButton();
        }
        if (_spacing == null)
        {
            _spacing = CreateBeforeCloseButtonSpacing();
        }
        AddChild<VBorderSpacingControl>(_spacing);

        AddChild<ResearchInProgressCloseButton>(_closeButton);

        AddBottomBorder();

    }

    private void showOneInfoBlock(Data.ResearchData data)
    {
        if (_firstBlock == null)
        {
            _firstBlock = IoCSetup.Resolve<ResearchInProcessBlock>(data);
        }
        else
        {
            _firstBlock.UpdateData(data);
        }

        AddChild<ResearchInProcessBlock>(_firstBlock);

        // Going from two blocks to one cleans and drops the second block, so a later two-block
        // rebuild resolves a fresh one.
        if (_secondBlock != null)
        {
            _secondBlock.Clean();
            _secondBlock = null;
        }

        if (_orBlock == null)
        {
            _orBlock = new ResearchInProgressOrBlock();
        }
        AddChild<ResearchInProgressOrBlock>(_orBlock);

        if (_hireSecondResearcherBlock == null)
        {
            _hireSecondResearcherBlock = new HireSecondResearcherBlock();
        }
        AddChild<HireSecondResearcherBlock>(_hireSecondResearcherBlock);

        ShowedItemsCount = 1;
    }

    private void showTwoInfoBlocks(Data.ResearchData data, Data.ResearchData secondData)
    {
        if (_firstBlock == null)
        {
            _firstBlock = IoCSetup.Resolve<ResearchInProcessBlock>(data);
        }
        else
        {
            _firstBlock.UpdateData(data);
        }

        if (_secondBlock == null)
        {
            _secondBlock = IoCSetup.Resolve<ResearchInProcessBlock>(secondData);
        }
        else
        {
            _secondBlock.UpdateData(secondData);
        }

        // With two blocks the hire offer is cleaned and dropped, while the "or" block stays
        // cached.
        if (_hireSecondResearcherBlock != null)
        {
            _hireSecondResearcherBlock.Clean();
            _hireSecondResearcherBlock = null;
        }

        AddChild<ResearchInProcessBlock>(_firstBlock);
        if (_twoBlocksSpacing == null)
        {
            _twoBlocksSpacing = new VBorderSpacingControl(16);
        }
        AddChild<VBorderSpacingControl>(_twoBlocksSpacing);
        AddChild<ResearchInProcessBlock>(_secondBlock);
        ShowedItemsCount = 2;
    }
}
