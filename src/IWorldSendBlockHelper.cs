/// <summary>How a send-units row shows how many units it sends of how many.</summary>
public interface IWorldSendBlockHelper
{
    string GetCountText(int count, int maxCount);
}
