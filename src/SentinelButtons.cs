/*
 * A horizontal container that creates each button through IoC with the given arguments, then lets
 * a subclass add a border after every button.
 */
using System;

///<summary>
/// Buttons container
///</summary>

public abstract class SentinelButtons : DynamicControl
{
    #region Constructors

    public SentinelButtons() : base("BuildingsPanel/Sentinel/SearchTab/Item/Buttons/SentinelButtonsContainer")
    {
        _layoutType = LayoutType.Horizontal;
    }

    #endregion

    public void AddButton(string name, Action callBack, bool isEnabled = true, string btnPrefab = "")
    {
        var btn = IoCSetup.Resolve<SentinelButton>(callBack, name, isEnabled, btnPrefab);
        AddChild(btn);
        AddBottomBorder();
    }

    protected abstract void AddBottomBorder();
}
