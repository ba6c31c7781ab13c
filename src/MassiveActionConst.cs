/// <summary>
/// The kinds of the massive item actions (several items at once) and of their prices.
/// </summary>
public static class MassiveActionConst
{
    /// <summary>
    /// What the massive panel does with the items: use those the player has, buy them, or buy and
    /// use them.
    /// </summary>
    public enum Mode
    {
        Use,
        Buy,
        BuyAndUse
    }

    /// <summary>
    /// How MassiveSpeedupButtonsBlock shows the price; the block keeps it as a number for its
    /// binding and names no value.
    /// </summary>
    public enum PriceMode
    {
    }
}
