/*
 * A selectable hero-skin tile that binds an icon, selection, press effect and lock state. A null
 * skin makes a locked tile with no handler and no icon, so its clicks do nothing. For a real skin,
 * the constructor starts loading the icon into IconProperty, and Click passes the tile to the
 * handler before playing the click sound.
 */
using System;
using Data;
using UnityEngine;
using EZData;

public class SkinItem : DynamicControl
{
	public SkinItem(DictionaryInfo.HeroSkin skin, ParameterHandler<SkinItem> clickedHandler)
		: base("Hero/SkinItem")
	{
		this.Skin = skin;
		if (this.Skin != null)
		{
			_clickedHandler = clickedHandler;
			var path = skin.Icon;
			SetImage(IconProperty, path, false);
		}
		else
		{
			IsLock = true;
		}
	}

	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	public Property<Texture2D> IconProperty
	{
		get { return _privateIconProperty; }
	}
	public Texture2D Icon
	{
		get { return IconProperty.GetValue(); }
		set { IconProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();
	public Property<bool> IsSelectedProperty
	{
		get { return _privateIsSelectedProperty; }
	}
	public bool IsSelected
	{
		get { return IsSelectedProperty.GetValue(); }
		set { IsSelectedProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	public Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}
	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateIsLockProperty = new Property<bool>();
	public Property<bool> IsLockProperty
	{
		get { return _privateIsLockProperty; }
	}
	public bool IsLock
	{
		get { return IsLockProperty.GetValue(); }
		set { IsLockProperty.SetValue(value); }
	}

	/// <summary>
	/// Requires both a handler and a skin; locked tiles are ignored.
	/// </summary>
	public void Click()
	{
		if (_clickedHandler != null && Skin != null)
		{
			_clickedHandler(this);
			SoundManager.Instance.PlaySoundByName("click_base");
		}
	}

	/// <summary>
	/// PressStart and PressEnd toggle the bound click effect for the duration of a press.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	public DictionaryInfo.HeroSkin Skin { get; private set; }
	/// <summary>
	/// Set only for tiles that have a skin.
	/// </summary>
	readonly ParameterHandler<SkinItem> _clickedHandler;
}
