/*
 * Name label with an optional alliance crest and VIP icon. Init fills the text through the
 * subclass, sets VIP, starts the crest texture loads, then lays the row out from which icons are
 * active. Crest textures load asynchronously per path. A last path records the texture currently
 * applied and held, and a pending path records the outstanding request. Replaced, cleared or late
 * textures are unloaded so each loaded crest asset is released once.
 */
using UnityEngine;

public abstract class LocationUINameBaseWithAlliance : MonoBehaviour
{
	public UITexture AllyBack;
	public UITexture AllyDecor;
	public UILabel Label;
	public UISprite Background;
	public UISprite VipIcon;
	
	public string AllyColor = "EABA12";
	public string NameColor = "FCE49D";
	
	/// <summary>
	/// Path of the texture currently shown and held. It is cleared as soon as it is released.
	/// </summary>
	private string lastAllyBackPath;
	private string lastAllyDecorPath;
	// Paths of the loads most recently requested and not yet applied.
	private string pendingAllyBackPath;
	private string pendingAllyDecorPath;
	
	private Transform _transform;
	
	private static Camera _camera = null;

	private Transform cachedTransform
	{
		get
		{
			if(_transform == null)
			{
				_transform = transform;
			}
			
			return _transform;
		}
	}

	private void OnDestroy()
	{
		if(Game.ClosingGame)
		{
			return;
		}
		
		Clear();
	}
	
	/// <summary>
	/// Runs from OnDestroy only, releasing held crest textures and hiding the VIP icon.
	/// </summary>
	private void Clear()
	{
		ClearAlly();
		ClearVip();
	}

	/// <summary>
	/// Dropping the pending paths makes any load still in flight unload its texture on arrival
	/// instead of applying it.
	/// </summary>
	private void ClearAlly()
	{
		AllyBack.mainTexture = null;
		AllyDecor.mainTexture = null;
		if(!string.IsNullOrEmpty(lastAllyBackPath))
		{
			Bundles.Textures.UnloadAsset(lastAllyBackPath, UnloadType.NormalSkipUnload);
		}
		lastAllyBackPath = null;
		pendingAllyBackPath = null;

		if(!string.IsNullOrEmpty(lastAllyDecorPath))
		{
			Bundles.Textures.UnloadAsset(lastAllyDecorPath, UnloadType.NormalSkipUnload);
		}
		lastAllyDecorPath = null;
		pendingAllyDecorPath = null;

		AllyBack.gameObject.SetActive(false);
		AllyDecor.gameObject.SetActive(false);
	}

	private void ClearVip()
	{
		VipIcon.gameObject.SetActive(false);
	}

	public void Init(Data.UserData user, Data.AllianceData ally)
	{
		// With no user, only the text is cleared; icons keep their previous state.
		if(user == null)
		{
			Label.text = string.Empty;
			return;
		}

		Label.text = GetTextForLabel(user, ally);
		// VIP and crest must be set before InitPositions, which lays out from their active flags.
		InitVip(user, ally);
		InitAlly(ally);
		InitPositions();
	}

	protected abstract string GetTextForLabel(Data.UserData user, Data.AllianceData ally);

	protected void InitAlly(Data.AllianceData ally)
	{
		if(ally == null || ally.Id == 0)
		{
			ClearAlly();
			AllyBack.gameObject.SetActive(false);
			AllyDecor.gameObject.SetActive(false);
			return;
		}

		// The crest string must hold four ';'-separated fields. For example, "2;0;3;1" gives decor
		// index 3, form index 1 and colour index 4 after the +1 shifts below. Any other field
		// count hides the crest.
		var items = ally.Gerb.Split(';');
		if(items.Length != 4)
		{
			ClearAlly();
			AllyBack.gameObject.SetActive(false);
			AllyDecor.gameObject.SetActive(false);
			return;
		}
		
		AllyBack.gameObject.SetActive(true);
		AllyDecor.gameObject.SetActive(true);
		
		var decorItem = items[0]; //Icon
		var backItem = items[1]; //Form
		var colorItem = items[2]; //Color
		var extraItem = items[3];
		
		// With an empty field, both crest objects stay active with whatever textures they already
		// hold.
		if(decorItem.Length == 0 || backItem.Length == 0 || colorItem.Length == 0 || extraItem.Length == 0)
		{
			return;
		}
		
		// int.Parse throws on a non-numeric field.
		var decorIndex = int.Parse(decorItem) + 1;
		if(CoreBase.Game.Dictionary.AllianceCrestsIcons.ContainsKey(decorIndex))
		{
			var icon = CoreBase.Game.Dictionary.AllianceCrestsIcons[decorIndex];
			// A path that is already shown or already requested does not start a second load.
			if(icon.AssetId != lastAllyDecorPath && icon.AssetId != pendingAllyDecorPath)
			{
				AllyDecor.mainTexture = null;
				// The previous texture is released before the new load starts; lastAllyDecorPath
				// is set again only when the load finishes.
				if(!string.IsNullOrEmpty(lastAllyDecorPath))
				{
					Bundles.Textures.UnloadAsset(lastAllyDecorPath, UnloadType.NormalSkipUnload);
				}
				lastAllyDecorPath = null;
				pendingAllyDecorPath = icon.AssetId;
				SetImageDecor(AllyDecor, icon.AssetId);
			}
		}
		else
		{
			AllyDecor.mainTexture = null;
			AllyDecor.gameObject.SetActive(false);
		}
		
		var colorIndex = int.Parse(colorItem) + 1;
		if(CoreBase.Game.Dictionary.AllianceCrestsColors.ContainsKey(colorIndex))
		{
			var color = (CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[colorIndex];
			// The background texture is looked up by form inside the chosen colour's forms, so
			// both indices must exist.
			var backIndex = int.Parse(backItem) + 1;
			if(color.Forms.ContainsKey(backIndex))
			{
				var form = color.Forms[backIndex];
				if(form.AssetId != lastAllyBackPath && form.AssetId != pendingAllyBackPath)
				{
					AllyBack.mainTexture = null;
					if(!string.IsNullOrEmpty(lastAllyBackPath))
					{
						Bundles.Textures.UnloadAsset(lastAllyBackPath, UnloadType.NormalSkipUnload);
					}
					lastAllyBackPath = null;
					pendingAllyBackPath = form.AssetId;
					SetImageBack(AllyBack, form.AssetId);
				}
			}
			else
			{
				AllyBack.mainTexture = null;
				AllyBack.gameObject.SetActive(false);
			}
		}
		else
		{
			AllyBack.mainTexture = null;
			AllyBack.gameObject.SetActive(false);
		}
	}

	private void SetImageDecor(UITexture texture, string iconURL)
	{
		Bundles.Textures.Load(new LoadWaiter<Texture2D>
		{
			Preload = false,
			sender = this,
			Callback = tx =>
				{
					// Unity's overloaded equality reports a destroyed component as null; the
					// texture is released instead of applied.
					if(this == null) // object destroyed
					{
						Bundles.Textures.UnloadAsset(iconURL, UnloadType.NormalSkipUnload);
						return;
					}

					// A different or cleared pending path means this load was superseded, so its
					// texture is released.
					if(pendingAllyDecorPath != iconURL)
					{
						Bundles.Textures.UnloadAsset(iconURL, UnloadType.NormalSkipUnload);
						return;
					}

					texture.mainTexture = tx;
					// Recording the path hands ownership to this widget, so a later replacement or
					// ClearAlly unloads it.
					lastAllyDecorPath = iconURL;
					pendingAllyDecorPath = null;
				}
		}, iconURL);
	}

	private void SetImageBack(UITexture texture, string iconURL)
	{
		Bundles.Textures.Load(new LoadWaiter<Texture2D>
		{
			Preload = false,
			sender = this,
			Callback = tx =>
				{
					if(this == null) // object destroyed
					{
						Bundles.Textures.UnloadAsset(iconURL, UnloadType.NormalSkipUnload);
						return;
					}

					// Same supersede check as the decor load, against the background's pending
					// path.
					if(pendingAllyBackPath != iconURL)
					{
						Bundles.Textures.UnloadAsset(iconURL, UnloadType.NormalSkipUnload);
						return;
					}

					texture.mainTexture = tx;
					lastAllyBackPath = iconURL;
					pendingAllyBackPath = null;
				}
		}, iconURL);
	}

	protected abstract void InitVip(Data.UserData user, Data.AllianceData ally);

	/// <summary>
	/// Width starts at label plus 60, with 37 more for VIP. For example, label 100 and VIP 30 give
	/// width 197. The VIP sits at -13 + 130/2 = 52, using integer division. The crest with an icon
	/// 40 wide goes to -(140)/2 = -70 with VIP, or 18 - 70 = -52 without, and the background shifts
	/// 18.5 right.
	/// </summary>
	protected virtual void InitPositions()
	{
		var offsetX = 60;
		
		var width = Label.width;
		width += offsetX;
		
		bool hasVip = VipIcon.gameObject.activeSelf;
		// The decor object's active state stands for the whole crest, since the back is placed at
		// the same position.
		bool hasAlly = AllyDecor.gameObject.activeSelf;
		
		var position = Label.transform.localPosition;
		if(hasVip)
		{
			position.x = -18;
			width += 37;
			
			var vipPosition = VipIcon.transform.localPosition;
			vipPosition.x = -13f + (Label.width + VipIcon.width)/2;
			VipIcon.transform.localPosition = vipPosition;
		}
		else
		{
			position.x = 0;
		}
		
		Label.transform.localPosition = position;
		
		Background.width = width;

		position = Background.transform.localPosition;
		if(hasAlly)
		{
			position.x = 18.5f;

			var allyPosition = AllyDecor.transform.localPosition;
			if(hasVip)
			{
				allyPosition.x = -(Label.width + AllyDecor.width)/2f;
			}
			else
			{
				allyPosition.x = 18 - (Label.width + AllyDecor.width)/2f;
			}
			AllyDecor.transform.localPosition = allyPosition;
			AllyBack.transform.localPosition = allyPosition;
		}
		else
		{
			position.x = 0;
		}
		Background.transform.localPosition = position;
	}

	public void UpdatePosition(Vector3 screenPosition)
	{
		if(!_camera)
		{
			_camera = UICamera.list[0].GetComponent<Camera>();
		}
		
		var position = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
		cachedTransform.localPosition = position;
	}
}
