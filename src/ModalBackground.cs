/// <summary>
/// Flexible-size dialog backdrop built from the modal dialog-back prefab path.
/// </summary>
public class ModalBackground : DynamicControl
{
    public ModalBackground() : base("EnemyPlayerPanel/Modal/DialogBack")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
    }
}
