/// <summary>
/// Building tab page that fills its space; Back returns false unless a subclass overrides it.
/// </summary>
public abstract class BuildingContentControl : VerticalDynamicContent
{
    protected BuildingContentControl(string prefabName = null) : base(prefabName)
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
    }
    
    public virtual bool Back()
    {
        return false;
    }
}
