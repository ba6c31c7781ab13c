// Stand-in for the EZData data-binding library (its NGUI binding side): which way a polling
// binding carries a value, and where its first value comes from.
public enum NguiBindingDirection
{
    /// <summary>Property changes are shown in the view.</summary>
    ModelToView,
    /// <summary>View changes are written to the property.</summary>
    ViewToModel,
    /// <summary>Both.</summary>
    TwoWay
}

public enum NguiBindingInitialValue
{
    TakeFromModel,
    TakeFromView
}

public static class NguiBindingDirectionExtensions
{
    /// <summary>Whether the view is polled for the player's changes.</summary>
    public static bool NeedsViewTracking(this NguiBindingDirection direction)
    {
        return direction != NguiBindingDirection.ModelToView;
    }

    /// <summary>Whether property changes are shown in the view.</summary>
    public static bool NeedsViewUpdate(this NguiBindingDirection direction)
    {
        return direction != NguiBindingDirection.ViewToModel;
    }
}
