/*
 * Lays out the modal that lists the current city's running builds and removals. UpdatePanel
 * rebuilds it when controls are created and whenever user boosts change. With one entry and no
 * second-builder boost, it shows one info block, an 'or' block and a hire block. With two or more
 * entries, it shows the first two info blocks separated by spacing and cleans the hire and 'or'
 * blocks. Empty queues, or one entry with the boost owned, close the panel three frames later.
 * Virtual hooks let subclasses change the borders and the spacing before the close button.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BuildingIsInProgressWithSecondBuilderContent : DynamicControl
{
    private BuildingInProcessBlock _firstBlock;

    private BuildingInProcessBlock _secondBlock;

    private HireSecondBuilderBlock _hireSecondBuilderBlock;

    private BuildingInProgressOrBlock _orBlock;

    private BuildingInProgressCloseButton _closeButton;

    private VBorderSpacingControl _spacing;

    private VBorderSpacingControl _twoBlocksSpacing;

    public BuildingIsInProgressWithSecondBuilderContent()
        : base(null)
    {
    }

    /// <summary>
    /// Set to 1 after a single-block layout and 2 after a two-block layout; left unchanged on
    /// passes that only close the panel.
    /// </summary>
    public int ShowedItemsCount { get; private set; }

    protected virtual void AddTopBorder()
    {
        AddChild(new VBorderSpacingControl(6));
    }

    protected virtual void AddDescriptionSpacing()
    {
    }

    protected virtual void AddBottomBorder()
    {
    }

    protected virtual VBorderSpacingControl CreateBeforeCloseButtonSpacing()
    {
        return new VBorderSpacingControl(16);
    }

    #region overrides

    protected override void CreateControls()
    {
        base.CreateControls();
        _layoutType = LayoutType.Vertical;
        AddTopBorder();
        AddChild<BuildingInProgressDescription>();
        AddDescriptionSpacing();
        UpdatePanel();
        // The subscription is paired with its removal in Clean, so a cleaned panel stops reacting
        // to boost changes.
        CoreBase.Game.UserManager.BoostChanged += UserManagerOnBoostChanged;
    }

    private void UserManagerOnBoostChanged(UpdateTypes type, List<BoostType> data)
    {
        UpdatePanel();
        Update();
    }

    public override void Clean()
    {
        CoreBase.Game.UserManager.BoostChanged -= UserManagerOnBoostChanged;
        base.Clean();
    }

    #endregion

    private void PanelClosedHandler(DynamicControl v)
    {
        UpdatePanel();
    }

    private void UpdatePanel()
    {
        var curCity = CoreBase.Game.User.CurrentCity;

        if (curCity.BuildingsQueue.Count == 0 && curCity.DestroyQueue.Count == 0)
        {
            // When both queues are empty, the panel goes back three frames later, yet this pass
            // still falls through and adds the close button.
            Helper.WaitFrame(3, delegate { PanelManager.Back(); });
        }

        // Exactly one entry across both queues; only one of the two loops below finds an item, and
        // each loop stops after the first.
        if ((curCity.BuildingsQueue.Count == 1 && curCity.DestroyQueue.Count == 0) ||
            (curCity.BuildingsQueue.Count == 0 && curCity.DestroyQueue.Count == 1))
        {
            BoostData data;
            // Without the ConstructionSecondBuilder boost, one block plus the hire options are
            // shown; with it, the panel goes back after three frames.
            if (!CoreBase.Game.User.Boosts.TryGetValue(BoostType.ConstructionSecondBuilder, out data))
            {
                foreach (KeyValuePair<string, BuildingData> curData in curCity.BuildingsQueue)
                {
                    showOneInfoBlock(curData.Value);
                    break;
                }

                foreach (var curData in curCity.DestroyQueue)
                {
                    showOneInfoBlock(curData.Value);
                    break;
                }
            }
            else
            {
                Helper.WaitFrame(3, delegate { PanelManager.Back(); });
            }
        }
        else
        {
            // Example: two builds and one removal take this branch and show the first two builds;
            // one build and two removals reach the last branch and show two removals.
            if (curCity.BuildingsQueue.Count > 1)
            {
                var arr = new List<BuildingData>();
                foreach (KeyValuePair<string, BuildingData> curData in curCity.BuildingsQueue)
                {
                    arr.Add(curData.Value);
                }
                // Which two entries come first depends on the enumeration order of BuildingsQueue.
                showTwoInfoBlocks(arr[0], arr[1]);
            }
            else if (curCity.BuildingsQueue.Count == 1 && curCity.DestroyQueue.Count == 1)
            {
                var arr = new List<BuildingData>();
                foreach (KeyValuePair<string, BuildingData> curData in curCity.BuildingsQueue)
                {
                    arr.Add(curData.Value);
                }
                foreach (var curData in curCity.DestroyQueue)
                {
                    arr.Add(curData.Value);
                }
                // The build entry comes first and the removal second.
                showTwoInfoBlocks(arr[0], arr[1]);
            }
            else if (curCity.DestroyQueue.Count > 1)
            {
                var arr = new List<BuildingData>();
                foreach (var curData in curCity.DestroyQueue)
                {
                    arr.Add(curData.Value);
                }
                showTwoInfoBlocks(arr[0], arr[1]);
            }
        }

        // The close button and its spacing are created once and appended after the info blocks on
        // every pass.
        if (_closeButton == null)
        {
            _closeButton = new BuildingInProgressCloseButton();
        }

        if (_spacing == null)
        {
            _spacing = CreateBeforeCloseButtonSpacing();
        }

        AddChild(_spacing);
        AddChild(_closeButton);
        AddBottomBorder();
    }

    /// <summary>
    /// Reuses the first block by updating its data and drops the second block, so a later two-entry
    /// layout resolves a new one. It also ensures the 'or' and hire blocks exist.
    /// </summary>
    private void showOneInfoBlock(BuildingData data)
    {
        if (_firstBlock == null)
        {
            _firstBlock = IoCSetup.Resolve<BuildingInProcessBlock>(data);
        }
        else
        {
            _firstBlock.UpdateData(data);
        }

        AddChild(_firstBlock);

        if (_secondBlock != null)
        {
            _secondBlock.Clean();
            _secondBlock = null;
        }

        if (_orBlock == null)
        {
            _orBlock = new BuildingInProgressOrBlock();
        }

        AddChild(_orBlock);

        if (_hireSecondBuilderBlock == null)
        {
            _hireSecondBuilderBlock = new HireSecondBuilderBlock();
        }

        AddChild(_hireSecondBuilderBlock);
        ShowedItemsCount = 1;
    }

    /// <summary>
    /// Reuses or resolves both info blocks and cleans the single-entry extras, so switching back
    /// later recreates them.
    /// </summary>
    private void showTwoInfoBlocks(BuildingData data, BuildingData secondData)
    {
        if (_firstBlock == null)
        {
            _firstBlock = IoCSetup.Resolve<BuildingInProcessBlock>(data);
        }
        else
        {
            _firstBlock.UpdateData(data);
        }

        if (_secondBlock == null)
        {
            _secondBlock = IoCSetup.Resolve<BuildingInProcessBlock>(secondData);
        }
        else
        {
            _secondBlock.UpdateData(secondData);
        }

        if (_hireSecondBuilderBlock != null)
        {
            _hireSecondBuilderBlock.Clean();
            _hireSecondBuilderBlock = null;
        }

        if (_orBlock != null)
        {
            _orBlock.Clean();
            _orBlock = null;
        }

        AddChild(_firstBlock);

        if (_twoBlocksSpacing == null)
        {
            _twoBlocksSpacing = new VBorderSpacingControl(16);
        }

        AddChild(_twoBlocksSpacing);
        AddChild(_secondBlock);
        ShowedItemsCount = 2;
    }
}
