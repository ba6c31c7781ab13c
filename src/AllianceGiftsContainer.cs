/*
 * Holds the bindable state for one alliance gift row built from an AllianceGiftData. Every
 * displayed value lives in an EZData Property with a paired plain accessor, and the view created
 * from the AlliancePanel/AllianceGiftsContainer path reads those properties. AllianceGiftsPanel
 * constructs one of these per gift and adds it to its scroll. CreateControls then copies the
 * gift's status, item name, sender name and button labels into the properties. The icon, time,
 * scroll, progress, expanded and effect values are left untouched here.
 */
using Data;
using EZData;
using UnityEngine;

public class AllianceGiftsContainer : DynamicControl
{
  /// <summary>
  /// Gift record supplied by the constructor; CreateControls reads its Status, ItemId and User, so
  /// it must be set before the control is created.
  /// </summary>
  private readonly AllianceGiftData _giftData;
  /// <summary>
  /// Each field backs one bindable value: the matching XProperty getter returns the Property object
  /// itself, and the plain accessor reads or writes through GetValue and SetValue.
  /// </summary>
  private readonly Property<string> _privateTitleProperty = new Property<string>();
  private readonly Property<string> _privateUserNameTextProperty = new Property<string>();
  private readonly Property<string> _privateUserNameValueProperty = new Property<string>();
  private readonly Property<Texture2D> _privateGiftIconProperty = new Property<Texture2D>();
  private readonly Property<int> _privateTimeViewTypeProperty = new Property<int>();
  private readonly Property<string> _privateGiftTimeTitleProperty = new Property<string>();
  private readonly Property<string> _privateGiftTimeValueProperty = new Property<string>();
  private readonly Property<string> _privateGiftTimeValueSmallProperty = new Property<string>();
  private readonly Property<float> _privateScrollValueProperty = new Property<float>();
  private readonly Property<string> _privateProgressValueProperty = new Property<string>();
  private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();
  private readonly Property<bool> _privateEnabledProperty = new Property<bool>();
  private readonly Property<string> _privateTakeAwardBtnTextProperty = new Property<string>();
  private readonly Property<string> _privateTakeAwardDisabledBtnTextProperty = new Property<string>();
  private readonly Property<bool> _privateUberEffectEnableProperty = new Property<bool>();

  /// <summary>
  /// Passes the prefab path to DynamicControl and keeps the gift for later; no property is filled
  /// until CreateControls runs.
  /// </summary>
  public AllianceGiftsContainer(AllianceGiftData giftData)
    : base("AlliancePanel/AllianceGiftsContainer")
  {
    this._giftData = giftData;
  }

  /// <summary>
  /// Returns the Property object rather than its value, so a bound view and the Title accessor
  /// share one store.
  /// </summary>
  public Property<string> TitleProperty
  {
    get
    {
      return this._privateTitleProperty;
    }
  }

  public string Title
  {
    get
    {
      return this.TitleProperty.GetValue();
    }
    set
    {
      this.TitleProperty.SetValue(value);
    }
  }

  public Property<string> UserNameTextProperty
  {
    get
    {
      return this._privateUserNameTextProperty;
    }
  }

  public string UserNameText
  {
    get
    {
      return this.UserNameTextProperty.GetValue();
    }
    set
    {
      this.UserNameTextProperty.SetValue(value);
    }
  }

  public Property<string> UserNameValueProperty
  {
    get
    {
      return this._privateUserNameValueProperty;
    }
  }

  public string UserNameValue
  {
    get
    {
      return this.UserNameValueProperty.GetValue();
    }
    set
    {
      this.UserNameValueProperty.SetValue(value);
    }
  }

  public Property<Texture2D> GiftIconProperty
  {
    get
    {
      return this._privateGiftIconProperty;
    }
  }

  public Texture2D GiftIcon
  {
    get
    {
      return this.GiftIconProperty.GetValue();
    }
    set
    {
      this.GiftIconProperty.SetValue(value);
    }
  }

  /// <summary>
  /// TimeViewType is never assigned in this class, and neither are the time, scroll, progress,
  /// expanded and effect values below, so each keeps whatever value its Property starts with.
  /// </summary>
  public Property<int> TimeViewTypeProperty
  {
    get
    {
      return this._privateTimeViewTypeProperty;
    }
  }

  public int TimeViewType
  {
    get
    {
      return this.TimeViewTypeProperty.GetValue();
    }
    set
    {
      this.TimeViewTypeProperty.SetValue(value);
    }
  }

  public Property<string> GiftTimeTitleProperty
  {
    get
    {
      return this._privateGiftTimeTitleProperty;
    }
  }

  public string GiftTimeTitle
  {
    get
    {
      return this.GiftTimeTitleProperty.GetValue();
    }
    set
    {
      this.GiftTimeTitleProperty.SetValue(value);
    }
  }

  public Property<string> GiftTimeValueProperty
  {
    get
    {
      return this._privateGiftTimeValueProperty;
    }
  }

  public string GiftTimeValue
  {
    get
    {
      return this.GiftTimeValueProperty.GetValue();
    }
    set
    {
      this.GiftTimeValueProperty.SetValue(value);
    }
  }

  public Property<string> GiftTimeValueSmallProperty
  {
    get
    {
      return this._privateGiftTimeValueSmallProperty;
    }
  }

  public string GiftTimeValueSmall
  {
    get
    {
      return this.GiftTimeValueSmallProperty.GetValue();
    }
    set
    {
      this.GiftTimeValueSmallProperty.SetValue(value);
    }
  }

  public Property<float> ScrollValueProperty
  {
    get
    {
      return this._privateScrollValueProperty;
    }
  }

  public float ScrollValue
  {
    get
    {
      return this.ScrollValueProperty.GetValue();
    }
    set
    {
      this.ScrollValueProperty.SetValue(value);
    }
  }

  public Property<string> ProgressValueProperty
  {
    get
    {
      return this._privateProgressValueProperty;
    }
  }

  public string ProgressValue
  {
    get
    {
      return this.ProgressValueProperty.GetValue();
    }
    set
    {
      this.ProgressValueProperty.SetValue(value);
    }
  }

  public Property<bool> IsExpandedProperty
  {
    get
    {
      return this._privateIsExpandedProperty;
    }
  }

  public bool IsExpanded
  {
    get
    {
      return this.IsExpandedProperty.GetValue();
    }
    set
    {
      this.IsExpandedProperty.SetValue(value);
    }
  }

  /// <summary>
  /// Enabled mirrors the gift's Status flag, copied once in CreateControls; later changes to the
  /// gift do not reach it unless it is set again.
  /// </summary>
  public Property<bool> EnabledProperty
  {
    get
    {
      return this._privateEnabledProperty;
    }
  }

  public bool Enabled
  {
    get
    {
      return this.EnabledProperty.GetValue();
    }
    set
    {
      this.EnabledProperty.SetValue(value);
    }
  }

  public Property<string> TakeAwardBtnTextProperty
  {
    get
    {
      return this._privateTakeAwardBtnTextProperty;
    }
  }

  public string TakeAwardBtnText
  {
    get
    {
      return this.TakeAwardBtnTextProperty.GetValue();
    }
    set
    {
      this.TakeAwardBtnTextProperty.SetValue(value);
    }
  }

  public Property<string> TakeAwardDisabledBtnTextProperty
  {
    get
    {
      return this._privateTakeAwardDisabledBtnTextProperty;
    }
  }

  public string TakeAwardDisabledBtnText
  {
    get
    {
      return this.TakeAwardDisabledBtnTextProperty.GetValue();
    }
    set
    {
      this.TakeAwardDisabledBtnTextProperty.SetValue(value);
    }
  }

  public Property<bool> UberEffectEnableProperty
  {
    get
    {
      return this._privateUberEffectEnableProperty;
    }
  }

  public bool UberEffectEnable
  {
    get
    {
      return this.UberEffectEnableProperty.GetValue();
    }
    set
    {
      this.UberEffectEnableProperty.SetValue(value);
    }
  }

  public void TakeAwardBtnClick()
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.Enabled = this._giftData.Status;
    // Looks up the item by the gift's ItemId, then indexes the localized item names by that item's
    // own Id and casts the entry to string for the title.
    DictionaryInfo.Item obj = CoreBase.Game.Dictionary.Items[this._giftData.ItemId];
    this.Title = (string) Language.Items.Name[obj.Id];
    // The sender label and the disabled-button label are literal strings kept as written, while
    // the take button uses the localized Common.Take text.
    this.UserNameText = "@от игрока:@";
    // Shows the sender's raw Name, unlike the leadership controls, which go through
    // DataHelper.GetUserName.
    this.UserNameValue = this._giftData.User.Name;
    this.TakeAwardBtnText = Language.Common.Take;
    this.TakeAwardDisabledBtnText = "@Скрыть@";
  }
}
