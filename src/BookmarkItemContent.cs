/// <summary>
/// Row shell of fixed 740 by 176 size that holds one bookmark. It builds its BookmarkItem only on
/// Create and releases it on Remove, and repeated calls of either do nothing extra.
/// </summary>
public class BookmarkItemContent : DynamicControl
{
    private readonly Data.BookmarkData _data;
    private BookmarkItem _item;

    public BookmarkItemContent(Data.BookmarkData data)
        : base()
    {
        _data = data;
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(740, 176);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UIWidget.pivot = UIWidget.Pivot.TopLeft;
    }

    public void Create()
    {
        if (_item != null)
            return;
        _item = IoCSetup.Resolve<BookmarkItem>(_data);
        AddChild(_item);
    }

    public void Remove()
    {
        if (_item == null)
            return;
        RemoveChild(_item);
        _item.Clean();
        _item = null;
    }
}
