/// <summary>
/// Empty background control with a border, flexible in both width and height.
/// </summary>
public class WorldBackgroundControl : DynamicControl
{
  #region Constructors

  public WorldBackgroundControl() : base("EmptyControlWithBackgroundAndBorder")
  {
    IsFlexibleWidth = IsFlexibleHeight = true;
  }

  #endregion
}
