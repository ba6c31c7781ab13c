/// <summary>
/// A skin's part of ResearchScrollControl's Awake, Start and Update; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IResearchScrollControlHelper
{
    void Awake(ResearchScrollControl control);
    void Start(ResearchScrollControl control);
    void Update(ResearchScrollControl control);
}
