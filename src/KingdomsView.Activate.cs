using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Data;

/// <summary>
/// The kingdoms map's activation, the counterpart of SetInactiveState: it takes the input and panel
/// events, puts the camera back, loads the wonder icons the kingdom markers draw, lays out the
/// background blocks and a marker for each kingdom, shows the competition arrow and closes the
/// change-screen clouds.
/// </summary>
public partial class KingdomsView
{
	/// <summary>
	/// A background block is one world unit, 2048 pixels of its texture (as in CalcKingdomPosition).
	/// </summary>
	private const float BLOCK_PIXELS = 2048f;

	private IEnumerator Activate()
	{
		if (_inputController != null)
		{
			_inputController.ScrollEvent += InputControllerScrollEvent;
			_inputController.ZoomEvent += InputControllerZoomEvent;
			_inputController.ClickEvent += InputControllerClickEvent;
		}
		PanelManager.Instance.PanelOpened += new ParameterHandler<DynamicControl>(PanelManager_PanelOpened);
		PanelManager.Instance.PanelClosed += new ParameterHandler<DynamicControl>(PanelManager_PanelClosed);

		List<KingdomData> kingdoms = new List<KingdomData>(CoreBase.Game.KingdomManager.KingdomsById.Values);

		// Each marker reads its wonder's map icon from preloadedTextures; an icon that fails to load
		// stays null there and the marker hides its texture.
		foreach (KingdomData kingdom in kingdoms)
		{
			string icon = DataHelper.GetWonderById(kingdom.WonderType).WonderMapIcon;
			if (preloadedTextures.ContainsKey(icon))
			{
				continue;
			}
			preloadedTextures[icon] = null;
			yield return Bundles.Textures.LoadAsset(icon, t => preloadedTextures[icon] = t);
		}

		if (LoadMapFromCDN)
		{
			foreach (string path in _mapPaths)
			{
				if (preloadedMapTextures.ContainsKey(path))
				{
					continue;
				}
				preloadedMapTextures[path] = null;
				yield return Bundles.Textures.LoadAsset(path, t => preloadedMapTextures[path] = t);
			}
		}

		// The view may have been switched off while the textures loaded.
		if (!Active)
		{
			yield break;
		}

		CreateBackground(kingdoms);

		foreach (KingdomData kingdom in kingdoms)
		{
			GameObject info = (GameObject)Instantiate(KingdomsInfoPrefab);
			info.transform.parent = transform;
			info.transform.localPosition = CalcKingdomPosition(kingdom.Point) + _textureOffset;
			childs.Add(info);
			KingdomsInfoView view = info.GetComponent<KingdomsInfoView>();
			if (view != null)
			{
				view.Init(kingdom);
			}
		}

		RestoreCameraPosition();
		CompetitionsChanged();

		yield return HideCloudsCoroutine();
	}

	/// <summary>
	/// Fills every block that holds a kingdom slot with the main background, rings the whole with
	/// the edge blocks (the two variants of an edge alternate block by block) and the four corners,
	/// and sets the camera limits to the outer edge of that ring.
	/// </summary>
	private void CreateBackground(List<KingdomData> kingdoms)
	{
		if (kingdoms.Count == 0)
		{
			return;
		}

		int minI = int.MaxValue, maxI = int.MinValue, minJ = int.MaxValue, maxJ = int.MinValue;
		foreach (KingdomData kingdom in kingdoms)
		{
			// Block of the kingdom as CalcKingdomPosition finds it: x right, y down.
			Vector3 block = CalcKingdomPosition(kingdom.Point) + Vector3.one / 2;
			int i = Mathf.FloorToInt(block.x);
			int j = -Mathf.FloorToInt(block.y);
			minI = Mathf.Min(minI, i);
			maxI = Mathf.Max(maxI, i);
			minJ = Mathf.Min(minJ, j);
			maxJ = Mathf.Max(maxJ, j);
		}

		for (int i = minI; i <= maxI; i++)
		{
			for (int j = minJ; j <= maxJ; j++)
			{
				CreateSprite(SPRITE_MAIN_BACK, i, -j);
			}
			CreateSprite(i % 2 == 0 ? SPRITE_TOP : SPRITE_TOP_2, i, -(minJ - 1));
			CreateSprite(i % 2 == 0 ? SPRITE_BOTTOM : SPRITE_BOTTOM_2, i, -(maxJ + 1));
		}
		for (int j = minJ; j <= maxJ; j++)
		{
			CreateSprite(j % 2 == 0 ? SPRITE_LEFT : SPRITE_LEFT_2, minI - 1, -j);
			CreateSprite(j % 2 == 0 ? SPRITE_RIGHT : SPRITE_RIGHT_2, maxI + 1, -j);
		}
		CreateSprite(SPRITE_TOP_LEFT, minI - 1, -(minJ - 1));
		CreateSprite(SPRITE_TOP_RIGHT, maxI + 1, -(minJ - 1));
		CreateSprite(SPRITE_BOTTOM_LEFT, minI - 1, -(maxJ + 1));
		CreateSprite(SPRITE_BOTTOM_RIGHT, maxI + 1, -(maxJ + 1));

		if (LoadMapFromCDN)
		{
			// Loaded textures stand in for the built-in sprites of the same index.
			foreach (GameObject child in childs)
			{
				SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
				int index = sprite != null ? BackSprites.IndexOf(sprite.sprite) : -1;
				Texture2D texture;
				if (index >= 0 && index < _mapPaths.Length && preloadedMapTextures.TryGetValue(_mapPaths[index], out texture) && texture != null)
				{
					sprite.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), BLOCK_PIXELS);
				}
			}
		}

		MinimumPosition = new Vector3(minI - 1.5f, -(maxJ + 1) - 0.5f);
		MaximumPosition = new Vector3(maxI + 1.5f, -(minJ - 1) + 0.5f);
	}
}
