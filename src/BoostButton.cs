/*
 * Boost button that, once a second, picks the non-VIP boost with the least remaining time,
 * skipping city resource bonuses, and shows its icon and countdown, or falls back to a default
 * icon. A separate handler counts owned items whose type maps to a boost type, and recomputes that
 * count only when the item manager reports a change. Init has to run to start the polling
 * coroutine and subscribe that handler, and the display flags are bound properties read by the
 * view.
 */
using EZData;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class BoostButton : DynamicControl {
    /// <summary>
    /// Last icon path loaded into IconTexture. Each tick compares against it, so SetImage runs only
    /// when the chosen icon actually changes.
    /// </summary>
    private string _currentIconPath;

    public Property<bool> DisplayActiveBoostProperty {
        get { return _privateDisplayActiveBoostProperty; }
    }
    private readonly Property<bool> _privateDisplayActiveBoostProperty = new Property<bool>();

    public bool DisplayActiveBoost {
        get { return DisplayActiveBoostProperty.GetValue(); }
        set { DisplayActiveBoostProperty.SetValue(value); }
    }

    public Property<bool> DisplayDefaultIconProperty {
        get { return _privateDisplayDefaultIconProperty; }
    }
    private readonly Property<bool> _privateDisplayDefaultIconProperty = new Property<bool>();

    public bool DisplayDefaultIcon {
        get { return DisplayDefaultIconProperty.GetValue(); }
        set { DisplayDefaultIconProperty.SetValue(value); }
    }

    public Property<string> RemainingTimeProperty {
        get { return _privateRemainingTimeProperty; }
    }
    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();

    public string RemainingTime {
        get { return RemainingTimeProperty.GetValue(); }
        set { RemainingTimeProperty.SetValue(value); }
    }

    public Property<Texture2D> IconTextureProperty {
        get { return _privateIconTextureProperty; }
    }
    private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();

    public Texture2D IconTexture {
        get { return IconTextureProperty.GetValue(); }
        set { IconTextureProperty.SetValue(value); }
    }

    public Property<bool> BoostsClickEffectEnableProperty {
        get { return _privateBoostsClickEffectEnableProperty; }
    }
    private readonly Property<bool> _privateBoostsClickEffectEnableProperty = new Property<bool>();

    public bool BoostsClickEffectEnable {
        get { return BoostsClickEffectEnableProperty.GetValue(); }
        set { BoostsClickEffectEnableProperty.SetValue(value); }
    }

    public Property<int> ItemCountProperty {
        get { return _privateItemCountProperty; }
    }

    private readonly Property<int> _privateItemCountProperty = new Property<int>();

    public int ItemCount {
        get { return ItemCountProperty.GetValue(); }
        set {
            // Every set also refreshes ItemCountText, so the number and its formatted text stay in
            // step.
            ItemCountProperty.SetValue(value);
            ItemCountTextProperty.SetValue(Helper.FormatNumberWithSeparator(value, 0));
        }
    }

    public Property<string> ItemCountTextProperty {
        get { return _privateItemCountTextProperty; }
    }
    private readonly Property<string> _privateItemCountTextProperty = new Property<string>();

    public string ItemCountText {
        get { return ItemCountTextProperty.GetValue(); }
        set { ItemCountTextProperty.SetValue(value); }
    }

    public void Init() {
        DisplayActiveBoost = false;
        DisplayDefaultIcon = true;

        // Hosted on PanelManager.Instance. UpdateData runs at once and then again after each
        // one-second wait.
        PanelManager.Instance.StartCoroutine(UpdateCoroutine());

        BoostsClickEffectEnable = false;

        // The item count is computed only when ItemsChanged fires, so it keeps its initial value
        // until the first item update.
        Core.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
    }

    public void BoostsPressStart() {
        BoostsClickEffectEnable = true;
    }

    public void BoostsPressEnd() {
        BoostsClickEffectEnable = false;
    }

    private IEnumerator UpdateCoroutine() {
        while (true) {
            UpdateData();
            yield return new WaitForSeconds(1f);
        }
    }

    private void UpdateData() {
	    if (Core.Game.Dictionary == null || Core.Game.User == null || Core.Game.User.Boosts.Count == 0) {
            ShowDefaultIcon();
            return;
        }

        // Sorted ascending by remaining time, so the first boost to pass the filters below is the
        // one closest to expiry. For example, boosts with 300, 60 and 900 seconds are tried in the
        // order 60, 300, 900.
        var boosts = Core.Game.User.Boosts.Values.OrderBy(item => item.RemainingTime);
        BoostTypeInfo boostTypeInfo;

		Data.BoostData boostToDisplay = null;

        foreach (var boost in boosts) {
            if (DataHelper.IsVipBoost(boost.Id)) {
                continue;
            }

	        if (Core.Game.Dictionary == null) {
				Core.Log("Core.Game.Dictionary == null");
			}
	        if (Core.Game.Dictionary.BoostTypes == null) {
				Core.Log("Core.Game.Dictionary.BoostTypes == null");
			}
	        // Only boosts known to the dictionary and in the CityResourcesBonus category are
	        // skipped here. An id with no dictionary entry is still picked, then fails the lookup
	        // below, which shows the default icon instead of trying later boosts.
	        if (Core.Game.Dictionary.BoostTypes.TryGetValue(boost.Id, out boostTypeInfo) && boostTypeInfo.Category == BoostCategory.CityResourcesBonus) {
                continue;
            }

	        boostToDisplay = boost;
	        break;
        }

        if (boostToDisplay == null || Core.Game.Dictionary == null || !Core.Game.Dictionary.BoostTypes.TryGetValue(boostToDisplay.Id, out boostTypeInfo)) {
            ShowDefaultIcon();
            return;
        }

        var currentIconPath = boostTypeInfo.IconPath;
        // For the skin category, the current city's active skin icon replaces the dictionary icon
        // whenever a skin is set.
        if (boostTypeInfo.Category == BoostCategory.AllianceOrCitySkin && Core.Game.User.CurrentCity.BoostSkin != null) {
            currentIconPath = Core.Game.User.CurrentCity.BoostSkin.Skin.CategoryIcon;
        }
        if (currentIconPath != _currentIconPath) {
            _currentIconPath = currentIconPath;
            SetImage(IconTextureProperty, _currentIconPath);
        }

        RemainingTime = boostToDisplay.RemainingTime.SecondsToString();

        // A picked boost with 0 or less remaining time still updates its icon and text, but the
        // default icon is shown in place of the active boost.
        var isShowBoost = boostToDisplay.RemainingTime > 0;
        DisplayActiveBoost = isShowBoost;
        DisplayDefaultIcon = !isShowBoost;
    }

    private void ShowDefaultIcon() {
        DisplayActiveBoost = false;
        DisplayDefaultIcon = true;
    }

    private void ItemsChangedHandler(UpdateTypes v1, List<int> v2) {
        if (Core.Game.User == null || Core.Game.Dictionary == null) {
            return;
        }

        // Sums the stack counts of owned items whose dictionary type maps to a boost type. Items
        // missing from the dictionary, or mapping to BoostType.None, add nothing. Example: stacks
        // of 3 and 5 boost items plus 10 other items give 8. Both event arguments are ignored, and
        // every change triggers a full recount.
        var itemCount = 0;
        foreach (var kvp in Core.Game.User.Items) {
            DictionaryInfo.Item item;
            if (!Core.Game.Dictionary.Items.TryGetValue(kvp.Key, out item)) {
                continue;
            }

            var boostType = DataHelper.ItemTypeToBoostType(item.Type);
            if (boostType == BoostType.None) {
                continue;
            }

            itemCount += kvp.Value.Count;
        }

        ItemCount = itemCount;
    }
}
