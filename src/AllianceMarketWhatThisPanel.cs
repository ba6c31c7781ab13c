//Alliance/Windows/ClanStore/Panels/AllianceMarketWhatThisPanel.cs

using Data;
using UnityEngine;

/// <summary>
/// Dialog with a shaded background and a "What's this" caption, wrapping the clan store help block
/// in a modal background.
/// </summary>
public class AllianceMarketWhatThisPanel : CompactDialog
{
    public AllianceMarketWhatThisPanel()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddCompactControl(AddChild(new DialogCaptionControl(Language.ClanStore_Dialog.WhatsThis)));
        var bg = AddChild(new ModalBackground());
        // The int stored in Data under "substate" is passed to the block unchanged. 1 shows the
        // catalogue help, and anything else shows the store help.
        AddCompactControl(bg.AddChild(new AllianceMarketWhatThisBlock(Data.Get<int>("substate"))));
        AddBottomSpacing(bg);
    }

    /// <summary>
    /// Overridable hook that adds an 11-unit gap inside the modal background, below the help block.
    /// </summary>
    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(11)));
    }
}
