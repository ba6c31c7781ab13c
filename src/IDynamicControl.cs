/// <summary>A screen element that asks for a loaded asset (LoadWaiter.sender).</summary>
public interface IDynamicControl
{
}
