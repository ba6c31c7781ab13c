/// <summary>
/// Lays out the castle profile as a fixed stack of four blocks: profile info, town, hero and
/// alliance, each resolved through IoCSetup and added as a child. After each block an abstract
/// spacing hook runs, so subclasses set the gaps while the order stays fixed.
/// </summary>
public abstract class ProfileContainer : DynamicControl
{
    private readonly Data.UserStatistic _userStatistic;

    protected ProfileContainer(Data.UserStatistic userStatistic) : base("BuildingsPanel/Castle/ProfileContainer")
    {
        _userStatistic = userStatistic;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        TopSpacing();
        // Only the info block receives the user statistic stored by the constructor.
        this.AddChild<ProfileInfoBlock>(IoCSetup.Resolve<ProfileInfoBlock>(_userStatistic));
        ProfileInfoBlockSpacing();
        this.AddChild<TownInfoBlock>(IoCSetup.Resolve<TownInfoBlock>());
        TownInfoBlockSpacing();
        this.AddChild<ProfileHeroBlock>(IoCSetup.Resolve<ProfileHeroBlock>());
        ProfileHeroBlockSpacing();
        this.AddChild<ProfileAllianceBlock>(IoCSetup.Resolve<ProfileAllianceBlock>());
        ProfileAllianceBlockSpacing();
    }
    protected abstract void TopSpacing();
    protected abstract void ProfileInfoBlockSpacing();
    protected abstract void TownInfoBlockSpacing();
    protected abstract void ProfileHeroBlockSpacing();
    protected abstract void ProfileAllianceBlockSpacing();
}
