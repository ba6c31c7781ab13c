/*
 * Base dialog block describing a world location, with a prefab chosen by the subclass through the
 * protected constructor. CreateControls fills only the coordinates and the image; description and
 * level are left to subclasses. Monster resource locations use their lair preview, all others the
 * generic location icon.
 */
using EZData;
using UnityEngine;

public class WorldLocationDescriptionBlock : DialogControl
{
    protected WorldLocationDescriptionBlock(string prefabName)
        : base(prefabName)
    {
    }

    #region Controls

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCoordinatesProperty = new Property<string>();

    public Property<string> CoordinatesProperty
    {
        get { return _privateCoordinatesProperty; }
    }

    public string Coordinates
    {
        get { return CoordinatesProperty.GetValue(); }
        set { CoordinatesProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLevelProperty = new Property<string>();

    public Property<string> LevelProperty
    {
        get { return _privateLevelProperty; }
    }

    public string Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();
        Coordinates = Helper.CoordToUIString(Data.WorldLocationPoint, false);
        if (DataHelper.IsMonsterResourceLocation(Data.WorldLocation))
            SetImage(ImageProperty, Data.WorldLocation.Data.LairPreview);
        else
            SetImage(ImageProperty, DataHelper.GetLocationIconPath(Data.WorldLocation));
    }

    /// <summary>
    /// Does nothing here; subclasses supply navigation to the point.
    /// </summary>
    public virtual void GoToPoint()
    {
    }
}
