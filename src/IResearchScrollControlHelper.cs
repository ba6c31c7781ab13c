/// <summary>Drives the research scroll through the MonoBehaviour's Awake, Start and Update.</summary>
public interface IResearchScrollControlHelper
{
    void Awake(ResearchScrollControl control);
    void Start(ResearchScrollControl control);
    void Update(ResearchScrollControl control);
}
