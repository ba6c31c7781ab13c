/*
 * A selectable avatar tile. When its controls are built it loads the picture at Url into
 * AvatarProperty. On a tap it plays a click sound and reports its Id and Url through Clicked.
 */
using EZData;
using UnityEngine;

/// <summary>One avatar a player can pick; a tap selects it.</summary>
public class PlayerAvatarItem : DynamicControl
{
	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

	public PlayerAvatarItem(int id, string url)
		: base("ChangePlayerAvatar/PlayerAvatarItem")
	{
		Id = id;
		Url = url;
	}

	public event Parameter2Handler<int, string> Clicked;

	public int Id { get; private set; }

	public string Url { get; private set; }

	public Property<Texture2D> AvatarProperty { get { return _privateAvatarProperty; } }
	public Texture2D Avatar { get { return AvatarProperty.GetValue(); } set { AvatarProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Helper.LoadUserAvatar(Url, AvatarProperty);
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (Clicked != null)
		{
			Clicked(Id, Url);
		}
	}

	public override void Clean()
	{
		// Handlers are dropped before the base clean-up, so a cleaned item holds no subscribers
		// and raises nothing.
		Clicked = null;
		base.Clean();
	}
}
