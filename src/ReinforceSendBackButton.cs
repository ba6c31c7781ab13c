/// <summary>
/// A button control whose Click raises Clicked, doing nothing without subscribers.
/// </summary>
public class ReinforceSendBackButton : DynamicControl
{
    public ReinforceSendBackButton() : base("BuildingsPanel/CommandCenter/Garrison/SendBackButton")
    {
    }

    public event EmptyHandler Clicked;

    public void Click()
    {
        if (Clicked != null)
            Clicked();
    }
}
