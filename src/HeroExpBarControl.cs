/// <summary>The hero's level and experience bar over the experience items (HeroXpItemsPanel).</summary>
public class HeroExpBarControl : HeroStatisticExpBarControl
{
}
