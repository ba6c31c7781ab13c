/*
 * Tab content of the jewel combination screen: it builds an info block, a combination block and an
 * elements block, and relays events between them. Clicking a jewel in the elements block passes
 * its type, class and count to the combination block and highlights it. The combination block
 * answers with one outcome event, and each event switches the info block to a matching state, with
 * a PanelData carrying what that state reads. A craft-manager listener tracks whether a jewel
 * craft is running and raises ProgressStarted or ProgressFinished. Clean detaches every handler
 * CreateControls attached.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class JewelryCombintionContent : VerticalDynamicContent, ITabProgressContent
{
    public JewelryCombinationInfoBlock InfoBlock;
    public JewelryCombinationBlock CombinationBlock;
    public JewelryElementsBlock ElementsBlock;

    public JewelryCombintionContent()
        : base("EmptyControl", 768)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddTopBorder();

        AddChild(InfoBlock = new JewelryCombinationInfoBlock());

        AddChild(CombinationBlock = IoCSetup.Resolve<JewelryCombinationBlock>());

        AddChild(ElementsBlock = IoCSetup.Resolve<JewelryElementsBlock>());

        ElementsBlock.OnJewelClickEvent += ElementsBlockOnOnJewelClickEvent;

        CombinationBlock.ReadyToCompineEvent += ReadyToCompineEvent;
        CombinationBlock.NotEnoughtJewelsEvent += NotEnoughtJewelsEvent;
        CombinationBlock.MaxJewelClassEvent += MaxJewelClassEvent;
        CombinationBlock.BuildingLevelErrorEvent += BuildingLevelErrorEvent;
        CombinationBlock.ResultEvent += JewelResultEvent;

        // A subscription on a global manager; Clean removes it, otherwise the manager keeps
        // referencing and calling this content.
        CoreBase.Game.CraftManager.JewelCraftChanged += CraftManagerOnJewelCraftChanged;
        // Starts progress if a craft is already queued when the content is built, so it is
        // reflected without waiting for a change notification.
        if (CoreBase.Game.User.JewelCraftQueue.Count != 0)
        {
            StartProgress();
        }

        // The content always starts in the combine-info state.
        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.CombineInfoBlock);
    }

    /// <summary>
    /// Hook for subclasses; empty here.
    /// </summary>
    protected virtual void AddTopBorder()
    {
    }

    /// <summary>
    /// Entry point for preselecting a jewel. Unlike a click, it also resets the element list to
    /// this type and class before highlighting.
    /// </summary>
    public void SelectJewel(int type, MaterialClassType classtype, int count)
    {
        CombinationBlock.UpdateJewels(type, classtype, count);
        ElementsBlock.ResetJewels(type, classtype);
        ElementsBlock.HighlightChosenJewel(type, classtype);
    }


    /// <summary>
    /// The null checks let Clean run even if CreateControls never did; handlers are removed before
    /// base.Clean.
    /// </summary>
    public override void Clean()
    {
        if (ElementsBlock != null)
        {
            ElementsBlock.OnJewelClickEvent -= ElementsBlockOnOnJewelClickEvent;
        }

        if (CombinationBlock != null)
        {
            CombinationBlock.ReadyToCompineEvent -= ReadyToCompineEvent;
            CombinationBlock.NotEnoughtJewelsEvent -= NotEnoughtJewelsEvent;
            CombinationBlock.MaxJewelClassEvent -= MaxJewelClassEvent;
            CombinationBlock.BuildingLevelErrorEvent -= BuildingLevelErrorEvent;
            CombinationBlock.ResultEvent -= JewelResultEvent;
        }

        CoreBase.Game.CraftManager.JewelCraftChanged -= CraftManagerOnJewelCraftChanged;

        base.Clean();
    }

    /// <summary>
    /// Only Add and Remove are handled, and other update types are ignored. A repeated Add raises
    /// ProgressStarted again.
    /// </summary>
    private void CraftManagerOnJewelCraftChanged(UpdateTypes type, string data)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                StartProgress();
                break;
            case UpdateTypes.Remove:
                StopProgress();
                break;
        }
    }

    /// <summary>
    /// On becoming visible after any other info state, such as a result or an error, it returns to
    /// combine-info, clears the combination values and resets the elements with type -1 and class
    /// Undefined.
    /// </summary>
    protected override void VisibleChanged()
    {
        base.VisibleChanged();

        if (Visible && CombinationBlock != null)
        {
            if (InfoBlock != null && InfoBlock.CurrentState != JewelryCombinationInfoBlock.InfoState.CombineInfoBlock)
            {
                InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.CombineInfoBlock);
                CombinationBlock.ResetValues();
                ElementsBlock.ResetJewels(-1, MaterialClassType.Undefined);
            }
        }
    }

    private void ElementsBlockOnOnJewelClickEvent(int type, MaterialClassType classType, int count)
    {
        CombinationBlock.UpdateJewels(type, classType, count);
        ElementsBlock.HighlightChosenJewel(type, classType);
    }

    /// <summary>
    /// The keys "result" and "type" are the ones CombineResultBlock reads.
    /// </summary>
    private void JewelResultEvent(int type, MaterialClassType classType)
    {
        var data = new PanelData();
        data.Set("result", classType);
        data.Set("type", type);
        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.Result, data);
    }

    /// <summary>
    /// Only "classType" is passed, which LevelErrorBlock uses to find the required building level;
    /// the type argument is not used.
    /// </summary>
    private void BuildingLevelErrorEvent(int type, MaterialClassType classType)
    {
        var data = new PanelData();
        data.Set("classType", classType);
        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.LevelError, data);
    }

    /// <summary>
    /// Neither argument is used; the error state needs no data.
    /// </summary>
    private void MaxJewelClassEvent(int type, MaterialClassType classType)
    {
        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.MaxJewelError);
    }

    /// <summary>
    /// Neither argument is used.
    /// </summary>
    private void NotEnoughtJewelsEvent(int type, MaterialClassType classType)
    {
        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.NotEnoughtJewelError);
    }

    /// <summary>
    /// The keys "type", "jewels" and "result" are the ones ReadyToCombineBlock reads.
    /// </summary>
    private void ReadyToCompineEvent(int type, MaterialClassType jewels, MaterialClassType result)
    {
        var data = new PanelData();
        data.Set("type", type);
        data.Set("jewels", jewels);
        data.Set("result", result);
        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.ReadyToCombine, data);
    }

    public event EmptyHandler ProgressStarted;
    public event EmptyHandler ProgressFinished;
    /// <summary>
    /// True from a craft Add until the next Remove, or from creation when the craft queue was not
    /// empty.
    /// </summary>
    public bool IsProgressActive { get; private set; }

    /// <summary>
    /// The null check skips raising the event when nothing is subscribed.
    /// </summary>
    private void StartProgress()
    {
        IsProgressActive = true;
        if (ProgressStarted != null)
        {
            ProgressStarted();
        }
    }

    private void StopProgress()
    {
        IsProgressActive = false;
        if (ProgressFinished != null)
        {
            ProgressFinished();
        }
    }
}
