/// <summary>
/// Shows AchievementUnlockedContent, the game's notice of an achievement the player unlocked, for
/// the achievement and steps that Data holds ("achievement", "steps"). The caption's close button
/// closes it.
/// </summary>
public class AchievementUnlockedDialog : DynamicDialog
{
	public AchievementUnlockedDialog()
		: base("EmptyDialogWithShading", new Point(566, 300))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new DialogCaptionControl(Language.GooglePlay_Dialog.WinName));
		var bg = AddChild(new AlertBackgroundControl(19));
		bg.AddChild(IoCSetup.Resolve<AchievementUnlockedContent>(Data.Get<string>("achievement"), Data.Get<int>("steps")));
	}
}
