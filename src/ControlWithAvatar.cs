/*
 * Base control that holds a bindable avatar texture.
 */
using EZData;
using UnityEngine;

public class ControlWithAvatar : DynamicControl
{
	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
	public Property<Texture2D> AvatarProperty
	{
		get
		{
			return _privateAvatarProperty;
		}
	}
	public Texture2D Avatar
	{
		get { return AvatarProperty.GetValue(); }
		set { AvatarProperty.SetValue(value); }
	}

	public ControlWithAvatar(string prefabName = null) : base(prefabName)
    {
    }

	protected virtual void InitAvatar(string avatarUrl)
	{
		// Passes the URL and the avatar property itself to Helper.LoadUserAvatar to fill.
		// Subclasses may override how the avatar is loaded.
		Helper.LoadUserAvatar(avatarUrl, AvatarProperty);
	}
}
