/// <summary>
/// Flexible-size dialog background whose inner content node is kept narrower than the widget by the
/// padding on each side.
/// </summary>
public class AlertBackgroundControl : DynamicControl
{
    private readonly int _paddings;

    public AlertBackgroundControl()
        : this(0)
    {
    }

    public AlertBackgroundControl(int padding)
        : base("EnemyPlayerPanel/Modal/DialogBack")
    {
        _paddings = padding;
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    public override UnityEngine.Transform ContentTransform
    {
        get { return Instance ? Instance.transform.Find("content") : null; }
    }

    protected override void RectChanged()
    {
        base.RectChanged();

        var content = ContentTransformWidget;
        // Padding applies to both sides: width 300 with padding 10 leaves the content at 280.
        content.width = UIWidget.width - 2 * _paddings;
    }
}
