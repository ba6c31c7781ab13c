/// <summary>
/// A skin's count text of WorldSendBlock; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IWorldSendBlockHelper
{
    string GetCountText(int count, int maxCount);
}
