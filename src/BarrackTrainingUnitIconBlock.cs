/*
 * Shows the name and image of the unit at the head of the city's training queue, and hides the
 * block when that queue is empty. Creating the controls triggers the first UnitsUpdated pass. Each
 * pass caches the head entry, sets the name, then calls SetView, which subclasses can override to
 * choose a different image. ResetImage clears the sprite.
 */
using System.Linq;
using EZData;
using UnityEngine;

public class BarrackTrainingUnitIconBlock : BaseBlock
{
    protected Data.UnitData _queueData;
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<Sprite> _privateUnitSpriteProperty = new Property<Sprite>();
    
    /// <summary>
    /// The prefab path can be overridden by callers or subclasses.
    /// </summary>
    public BarrackTrainingUnitIconBlock(string prefabName = "BuildingsPanel/Barrack/Train/BarrackUnitTrainIconBlock") : base(prefabName)
    {
    }
    
    public Property<string> NameProperty
    {
        get
        {
            return _privateNameProperty;
        }
    }
    
    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }
    
    public Property<Sprite> UnitSpriteProperty
    {
        get
        {
            return _privateUnitSpriteProperty;
        }
    }
    
    public Sprite UnitSprite
    {
        get
        {
            return UnitSpriteProperty.GetValue();
        }
        set
        {
            UnitSpriteProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UnitsUpdated();
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        // With no data the block returns early and leaves Visible unchanged.
        if (Data == null)
            return;

        var city = CoreBase.Game.User.GetCity(Data.CityId);
        Visible = city.UnitsQueue.Count != 0;
        if (!Visible)
            return;

        // The Visible check above ensures First() never runs on an empty queue.
        _queueData = city.UnitsQueue.First().Value;
        Name = DataHelper.GetUnitName(_queueData.Unit);
        SetView();
    }

    protected virtual void SetView()
    {
        // The sprite comes from the skin of the cached queue entry.
        SetImage(UnitSpriteProperty, DataHelper.GetUnitSkin(_queueData));
    }

    public virtual void ResetImage()
    {
        if (UnitSpriteProperty != null)
            SetImage(UnitSpriteProperty, null);
    }
}
