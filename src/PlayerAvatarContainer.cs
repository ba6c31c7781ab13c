/// <summary>
/// The avatars a player can pick, in rows of four: the game's own eleven (0 to 10) and, for a
/// player signed in with Facebook, the Facebook picture (11).
/// </summary>
public class PlayerAvatarContainer : DynamicControl
{
	public const int OwnAvatarCount = 11;
	public const int FacebookAvatarId = 11;
	private const int PerRow = 4;

	private readonly bool _withFacebook;

	public PlayerAvatarContainer(bool withFacebook)
		: base("EmptyControl")
	{
		_withFacebook = withFacebook;
	}

	public event Parameter2Handler<int, string> ItemSelected;

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = true;
		var fraction = CoreBase.Game.User.Fraction;
		var count = OwnAvatarCount;
		var facebookUrl = _withFacebook ? CoreBase.Game.FacebookManager.UserAvatarURL : null;
		if (!string.IsNullOrEmpty(facebookUrl))
		{
			count++;
		}
		DynamicControl row = null;
		for (int id = 0; id < count; id++)
		{
			if (id % PerRow == 0)
			{
				row = AddChild(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));
			}
			var url = id == FacebookAvatarId ? facebookUrl : UserManager.GetAvatarPath(id, fraction);
			var item = row.AddChild(new PlayerAvatarItem(id, url));
			item.Clicked += ItemClickedHandler;
		}
	}

	public override void Clean()
	{
		ItemSelected = null;
		base.Clean();
	}

	private void ItemClickedHandler(int id, string url)
	{
		if (ItemSelected != null)
		{
			ItemSelected(id, url);
		}
	}
}
