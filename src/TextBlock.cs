/*
 * A text-only block whose label comes from the prefab's text child and whose preferred height
 * follows the rendered text. Bold, FontSize, FontVSpacing and DisableEffects store their value and
 * apply it only once the label exists. CreateControls reapplies all of them, so they can be set
 * before or after creation.
 */
using EZData;
using UnityEngine;

public class TextBlock : DynamicControl
{
    private readonly string _text;
    private readonly int _padding = 20;

    public UILabelBase Label { get; private set; }

    /// <summary>
    /// -1 keeps the prefab's font size, because only positive values are applied. _fontVSpacing
    /// follows the same rule.
    /// </summary>
    private int _fontSize = -1;
    public int FontSize
    {
        get { return _fontSize; }
        set
        {
            if(_fontSize == value)
                return;
            _fontSize = value;
            UpdateFontSize();
        }
    }

    private int _fontVSpacing = -1;
    public int FontVSpacing
    {
        get { return _fontVSpacing; }
        set
        {
            if (_fontVSpacing == value)
                return;
            _fontVSpacing = value;
            UpdateFontVSpacing();
        }
    }

    private bool _bold = false;
    public bool Bold
    {
        get { return _bold; }
        set
        {
            if (_bold == value)
                return;
            _bold = value;
            UpdateBold();
        }
    }

    public override Point PreferableSize
    {
        get
        {
            //Здесь можно высчитывать ширину и высоту через функции NGUI
            UnityEngine.Bounds b = NGUIMath.CalculateRelativeWidgetBounds(Label.transform);
            // Width is left 0. Height is the label's bounds plus padding above and below, so 30.4
            // units of text with padding 20 gives 70. Label is set only in CreateControls, so this
            // must not be read before then.
            return new Point(0, Mathf.RoundToInt(b.size.y + 2 * _padding));
        }
    }

    protected TextBlock(string text,int padding, string prefabName) : base(prefabName)
    {
        _text = text;
        _padding = padding;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Transform content = Instance.transform.Find("text");

        Label = content.GetComponent<UILabelBase>();
        Label.text = _text;
        UpdateBold();
        UpdateFontSize();
        UpdateFontVSpacing();
        UpdateDisableEffects();
    }

    void UpdateBold()
    {
        if (!Label)
            return;
        Label.fontStyle = _bold ? FontStyle.Bold : FontStyle.Normal;
    }

    void UpdateFontSize()
    {
        if (!Label)
            return;
        if (_fontSize > 0)
            Label.fontSize = _fontSize;
    }

    void UpdateFontVSpacing()
    {
        if (!Label)
            return;
        if (_fontVSpacing > 0)
            Label.spacingY = _fontVSpacing;
    }

    /// <summary>
    /// Holds the label's original effect, captured the first time UpdateDisableEffects runs with a
    /// label, so turning DisableEffects off restores it.
    /// </summary>
    private UILabelBase.Effect? _baseEffect = null;

    private bool _disableEffects = false;
    public bool DisableEffects
    {
        get { return _disableEffects; }
        set
        {
            if (_disableEffects == value)
                return;
            _disableEffects = value;
            UpdateDisableEffects();
        }
    }

    void UpdateDisableEffects()
    {
        if (!Label)
            return;

        if (!_baseEffect.HasValue)
            _baseEffect = Label.effectStyle;

        // Disabled effects use the enum's zero value.
        Label.effectStyle = _disableEffects ? 0 : _baseEffect.Value;
    }
}
