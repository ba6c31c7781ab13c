/// <summary>
/// Whether the player's VIP status is running, the server's "sid" number.
/// </summary>
public enum VipStatusType
{
    InActive = 0,
    Active = 1
}
