/// <summary>
/// List box for chat lines that fills from bottom to top with no left margin, gains drag-swipe
/// scrolling, and re-raises OnClick as its Clicked event.
/// </summary>
public class ChatListBox : ListBox
{
    public ChatListBox()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        ListDirection = UIListBox.ListDirection.BottomToTop;
        LeftMargin = 0;

        DisableInvisibleItemsOffset = 0.01f;

        Instance.AddComponent<UIDragSwipeListBox>();
    }

    public event ClickDelegate Clicked;

    public delegate void ClickDelegate();

    public void OnClick()
    {
        if (Clicked != null)
        {
            Clicked();
        }
    }
}
