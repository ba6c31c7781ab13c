/// <summary>
/// One screen of the tutorial that TutorialScreenManager shows.
/// </summary>
public interface ITutorialScreen
{
    void Show();
}
