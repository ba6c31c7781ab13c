using DictionaryInfo;

/// <summary>
/// Asks, before an item is bought or used, whether the action may go on; the answer comes back
/// through the handler.
/// </summary>
public interface IItemActionValidator
{
    void ValidateBuy(Item item, ParameterHandler<bool> callback);
    void ValidateBuyAndUse(Item item, ParameterHandler<bool> callback);
    void ValidateUse(Item item, ParameterHandler<bool> callback);
}
