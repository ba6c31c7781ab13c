/*
 * Modal dialog showing one urgent news item. UrgentNewsDialog stacks a caption, spacers and an
 * UrgentNewsBlock on a modal background, registering each with AddCompactControl. The block reads
 * a NewsData stored under "NewsData" in panel data, binds its caption and full text, and loads its
 * image when a URL is given. Its preferred height is measured from the rendered text and
 * background bounds, so the block grows with the text.
 */
using EZData;
using UnityEngine;

internal class UrgentNewsBlock : DynamicControl
{
    private NewsData _newsData;

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateContentProperty = new Property<string>();
    private readonly Property<Texture2D> _privateNewsImageProperty = new Property<Texture2D>();

    public UrgentNewsBlock()
        : base("News/UrgentNewsBlock")
    {
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }

    public Property<string> ContentProperty
    {
        get { return _privateContentProperty; }
    }

    public string Content
    {
        get
        {
            return ContentProperty.GetValue();
        }
        set
        {
            ContentProperty.SetValue(value);
        }
    }

    public Property<Texture2D> NewsImageProperty
    {
        get { return _privateNewsImageProperty; }
    }

    public Texture2D NewsImage
    {
        get
        {
            return NewsImageProperty.GetValue();
        }
        set
        {
            NewsImageProperty.SetValue(value);
        }
    }

    public void CloseClick()
    {
        // Closing returns to the previous panel.
        PanelManager.Back();
    }

    public override Point PreferableSize
    {
        get
        {
            Transform textTransform = Instance.transform.Find("text");
            Transform backgroundTransform = Instance.transform.Find("background");

            Bounds textbounds = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform, textTransform);
            Bounds backgroundBounds = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform, backgroundTransform);

            // The width comes from the base size. Example: a text height of 300 and a background
            // height of 200 give a height of 760.
            Point preferableSize = new Point(base.PreferableSize.X, Mathf.RoundToInt(textbounds.size.y + backgroundBounds.size.y + 260), 0);

            return preferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _newsData = Data.Get<NewsData>("NewsData");
        // Without news data, title, content and image stay empty.
        if (_newsData == null)
        {
            return;
        }

        Title = _newsData.Caption;
        Content = _newsData.FullDescription;

        // The image is loaded from the web only when a URL is present, and it is written to the
        // bound image property.
        if (!string.IsNullOrEmpty(_newsData.ImageUrl))
        {
            Helper.LoadWebImage(_newsData.ImageUrl, NewsImageProperty);
        }
    }
}

internal class UrgentNewsDialog : CompactDialog
{
    public UrgentNewsDialog()
        :base(null)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Each control is registered with AddCompactControl after it is added.
        AddCompactControl(
            AddChild(new DialogCaptionControl("@Важная новость!@")));

        ModalBackground modalBg = AddChild(new ModalBackground());
        
        AddCompactControl(
            modalBg.AddChild(new VBorderSpacingControl(17)));

        AddCompactControl(
            modalBg.AddChild(new UrgentNewsBlock()));
        
        AddCompactControl(
            modalBg.AddChild(new VBorderSpacingControl(2)));
    }
}
