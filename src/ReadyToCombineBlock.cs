/*
 * Preview shown before a combination: the input and output forms of one stone type, each with an
 * icon, a class background and a colored name. The constructor stores a PanelData. CreateControls
 * reads "type", "jewels" and "result" from it while the control is inactive, resolves
 * IColorsHelper, fills both sides, re-anchors and activates the control. Colors come from
 * IColorsHelper, and the text between name and class can be overridden.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class ReadyToCombineBlock : DynamicControl
{
    /// <summary>
    /// It must hold "type" (int), "jewels" (input class) and "result" (output class).
    /// </summary>
    private readonly PanelData _data;

    /// <summary>
    /// Resolved in CreateControls; GetColorByMaterialClass and GetUsualColor use it, so calling
    /// them earlier finds it null.
    /// </summary>
    protected IColorsHelper colorsHelper;

    private readonly Property<Texture2D> _privateOutputMaterialImageProperty = new Property<Texture2D>();

    private readonly Property<Texture2D> _privateInputMaterialImageProperty = new Property<Texture2D>();

    private readonly Property<string> _privateInputMaterialNameProperty = new Property<string>();

    private readonly Property<string> _privateOutputMaterialNameProperty = new Property<string>();

    private readonly Property<Texture2D> _privateInputMaterialClassProperty = new Property<Texture2D>();

    private readonly Property<Texture2D> _privateOutputMaterialClassProperty = new Property<Texture2D>();

    public ReadyToCombineBlock(PanelData data)
        : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/ReadyToCombine")
    {
        _data = data;
    }

    public Property<Texture2D> OutputMaterialImageProperty
    {
        get
        {
            return _privateOutputMaterialImageProperty;
        }
    }

    public Texture2D OutputMaterialImage
    {
        get
        {
            return OutputMaterialImageProperty.GetValue();
        }
        set
        {
            OutputMaterialImageProperty.SetValue(value);
        }
    }

    public Property<Texture2D> InputMaterialImageProperty
    {
        get
        {
            return _privateInputMaterialImageProperty;
        }
    }

    public Texture2D InputMaterialImage
    {
        get
        {
            return InputMaterialImageProperty.GetValue();
        }
        set
        {
            InputMaterialImageProperty.SetValue(value);
        }
    }

    public Property<string> InputMaterialNameProperty
    {
        get
        {
            return _privateInputMaterialNameProperty;
        }
    }

    public string InputMaterialName
    {
        get
        {
            return InputMaterialNameProperty.GetValue();
        }
        set
        {
            InputMaterialNameProperty.SetValue(value);
        }
    }

    public Property<string> OutputMaterialNameProperty
    {
        get
        {
            return _privateOutputMaterialNameProperty;
        }
    }

    public string OutputMaterialName
    {
        get
        {
            return OutputMaterialNameProperty.GetValue();
        }
        set
        {
            OutputMaterialNameProperty.SetValue(value);
        }
    }

    public Property<Texture2D> InputMaterialClassProperty
    {
        get
        {
            return _privateInputMaterialClassProperty;
        }
    }

    public Texture2D InputMaterialClass
    {
        get
        {
            return InputMaterialClassProperty.GetValue();
        }
        set
        {
            InputMaterialClassProperty.SetValue(value);
        }
    }

    public Property<Texture2D> OutputMaterialClassProperty
    {
        get
        {
            return _privateOutputMaterialClassProperty;
        }
    }

    public Texture2D OutputMaterialClass
    {
        get
        {
            return OutputMaterialClassProperty.GetValue();
        }
        set
        {
            OutputMaterialClassProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Kept inactive until both sides and the anchors are set, and activated again at the end
        // of this method.
        Instance.SetActive(false);

        // Resolved before SetMaterialsName, which needs it for the class colors.
        colorsHelper = IoCSetup.Resolve<IColorsHelper>();

        var type = _data.Get<int>("type");
        var input = _data.Get<MaterialClassType>("jewels");
        var output = _data.Get<MaterialClassType>("result");

        var stone = CoreBase.Game.Dictionary.Jewels[type];

        // Each class's integer value is used as the icon level of the same stone.
        SetImage(InputMaterialImageProperty, stone.GetIconByLevel((int)input));
        SetImage(OutputMaterialImageProperty, stone.GetIconByLevel((int)output));

        // For example, input valued 2 and output valued 3 load material_background2 and
        // material_background3.
        SetImageFromResource(InputMaterialClassProperty, "materialClassBackground/material_background" + (int)input);
        SetImageFromResource(OutputMaterialClassProperty, "materialClassBackground/material_background" + (int)output);

        SetMaterialsName(type, input, output);
        UpdateAnchors();

        Instance.SetActive(true);
    }

    /// <summary>
    /// The default line break puts the class on a second line; overrides can keep it on one line.
    /// </summary>
    protected virtual string GetTextBetweenNameAndQuality()
    {
        return "\n";
    }

    /// <summary>
    /// Both names use the same pattern: the stone name, the class color, the separator, then the
    /// class name in parentheses.
    /// </summary>
    protected virtual void SetMaterialsName(int type, MaterialClassType input, MaterialClassType output)
    {
        InputMaterialName = "[FFF5BB]" + Language.Jewellery_Dialog.StoneName[type] + "[FFF5BB]" + GetColorByMaterialClass(input) + GetTextBetweenNameAndQuality() + "(" + Language.Forge_Dialog.Material_Types[(int)input] + ")";
        OutputMaterialName = "[FFF5BB]" + Language.Jewellery_Dialog.StoneName[type] + "[FFF5BB]" + GetColorByMaterialClass(output) + GetTextBetweenNameAndQuality() + "(" + Language.Forge_Dialog.Material_Types[(int)output] + ")";
    }

    /// <summary>
    /// Usual gets its own overridable hook, while the other classes go straight to colorsHelper.
    /// </summary>
    protected virtual string GetUsualColor()
    {
        return colorsHelper.GetUsualColor();
    }

    /// <summary>
    /// Any class other than the six named ones, such as Undefined, yields an empty string.
    /// </summary>
    protected string GetColorByMaterialClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Legendary:
                return colorsHelper.GetLegendaryColor();
            case MaterialClassType.Epic:
                return colorsHelper.GetEpicColor();
            case MaterialClassType.Magic:
                return colorsHelper.GetMagicColor();
            case MaterialClassType.Unusual:
                return colorsHelper.GetUnusualColor();
            case MaterialClassType.Usual:
                return GetUsualColor();
            case MaterialClassType.Simple:
                return colorsHelper.GetSimpleColor();
            default:
                return string.Empty;
        }
    }
}
