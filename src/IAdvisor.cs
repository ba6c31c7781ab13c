/// <summary>
/// A tutorial advisor that TutorialManager drives: started when it becomes the active one, then
/// updated each frame.
/// </summary>
public interface IAdvisor
{
    void Start();
    void UpdateAdvisor();
}
