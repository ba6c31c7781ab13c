/*
 * Shows the outcome of a finished jewel combination. The constructor only stores a PanelData.
 * CreateControls reads the stone type and resulting class from it, fills the bound icon, class
 * background and colored name, re-anchors the layout and then activates the control. Each
 * displayed value is backed by an EZData Property, so the UI template binds to it.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class CombineResultBlock : DynamicControl
{
    /// <summary>
    /// Supplied by the caller. It must hold "type" (int jewel id) and "result" (MaterialClassType),
    /// both read in CreateControls.
    /// </summary>
    private readonly PanelData _data;

    private readonly Property<Texture2D> _privateOutputMaterialImageProperty = new Property<Texture2D>();

    private readonly Property<string> _privateOutputMaterialNameProperty = new Property<string>();

    private readonly Property<Texture2D> _privateOutputMaterialClassProperty = new Property<Texture2D>();

    public CombineResultBlock(PanelData data)
        : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/CombineResult")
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

        // Kept inactive while the images, name and anchors are set, and activated again at the end
        // of this method.
        Instance.SetActive(false);

        var type = _data.Get<int>("type");
        var output = _data.Get<MaterialClassType>("result");

        // The stone definition supplies per-level icons. The class enum's integer value is used as
        // that level index.
        var stone = CoreBase.Game.Dictionary.Jewels[type];

        SetImage(OutputMaterialImageProperty, stone.GetIconByLevel((int)output));

        // The path is built from the class's integer value. For example, a class valued 3 loads
        // "materialClassBackground/material_background3".
        SetImageFromResource(OutputMaterialClassProperty, "materialClassBackground/material_background" + (int)output);

        SetMaterialName(type, output);
        UpdateAnchors();

        Instance.SetActive(true);
    }

    protected virtual void SetMaterialName(int type, MaterialClassType output)
    {
        // Builds the stone name, then the class color tag, a line break, and the localized class
        // name in parentheses, picked from Material_Types by the class's integer value.
        OutputMaterialName = "[FFF5BB]" + Language.Jewellery_Dialog.StoneName[type] + "[FFF5BB]" + GetColorByMaterialClass(output) + "\n(" + Language.Forge_Dialog.Material_Types[(int)output] + ")";
    }

    /// <summary>
    /// Maps each named class to a bracketed hex color tag. Any other value, such as Undefined,
    /// returns an empty string and adds no tag.
    /// </summary>
    protected string GetColorByMaterialClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Legendary:
                return "[efba00]";
            case MaterialClassType.Epic:
                return "[84268f]";
            case MaterialClassType.Magic:
                return "[1860aa]";
            case MaterialClassType.Unusual:
                return "[46870d]";
            case MaterialClassType.Usual:
                return "[ffffff]";
            case MaterialClassType.Simple:
                return "[7d7d7d]";
            default:
                return string.Empty;
        }
    }
}
