/*
 * Shows the rewards from an activated promo code. Presents other than coins become BankBonusItem
 * icons, six to a row, inside a scroll; coin presents are summed into one formatted money value.
 * Each icon is registered with a hint control, and _items maps the hint target id to its item, so
 * a click can look up the present and show its description and quantity. IsActive tells the view
 * whether to show the money line.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class PromocodeRewardContent : DynamicControl
{
    private Scroll _scroll;
    private HintControl _hint;
    /// <summary>
    /// Keyed by hint target id, filled as each icon is registered.
    /// </summary>
    private Dictionary<int, BankBonusItem> _items;
    private int _moneyValue;

    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
    private readonly Property<string> _privateMoneyProperty = new Property<string>();
    private readonly Property<Texture2D> _privateAwardTextureProperty = new Property<Texture2D>();

    public PromocodeRewardContent()
        : base("Promocode/PromoReward")
    {
    }

    public Property<bool> IsActiveProperty
    {
        get { return _privateIsActiveProperty; }
    }

    public bool IsActive
    {
        get
        {
            return IsActiveProperty.GetValue();
        }
        set
        {
            IsActiveProperty.SetValue(value);
        }
    }

    public Property<string> MoneyProperty
    {
        get { return _privateMoneyProperty; }
    }

    public string Money
    {
        get
        {
            return MoneyProperty.GetValue();
        }
        set
        {
            MoneyProperty.SetValue(value);
        }
    }

    public Property<Texture2D> AwardTextureProperty
    {
        get { return _privateAwardTextureProperty; }
    }

    public Texture2D AwardTexture
    {
        get
        {
            return AwardTextureProperty.GetValue();
        }
        set
        {
            AwardTextureProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Children are placed under the "Container" child of the instance.
    /// </summary>
    public override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("Container");
        }
    }

    public override Point PreferableSize
    {
        get
        {
            // Fixed preferred width of 768.
            return new Point(768, 0, 0);
        }
    }

    public void CloseClick()
    {
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        SoundManager.Instance.PlaySoundByName("promo_right");

        SetImage(AwardTextureProperty, CoreBase.Game.Dictionary.ClientSettings.PromoAwardIllustration, false);

        _scroll = new Scroll();

        _items = new Dictionary<int, BankBonusItem>();

        AddChild(_scroll);

        _hint = new HintControl(_scroll.Instance, 50);

        int counter = 0;

        HorizontalLayout baseLayout = AddChild(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));

        _scroll.AddChild(baseLayout);

        for (int i = 0; i < CoreBase.Game.User.PromoAwardPresents.Count; i++)
        {
            Data.PresentData presentData = CoreBase.Game.User.PromoAwardPresents[i];

            if (presentData.Type != Braredex.Vikings.Server.API.Dictionary.PresentType.UserCoin)
            {
                BankBonusItem currentItem = baseLayout.AddChild(new BankBonusItem(presentData, false));

                currentItem.UpdateImage();

                // Registration comes before the next line, which takes the last registered target
                // as this item's.
                _hint.RegisterTarget(currentItem.Instance, currentItem.Instance, Parent, ItemClickHandler);

                _items.Add(_hint.Targets[_hint.Targets.Count - 1].Id, currentItem);

                baseLayout.AddChild(currentItem);

                counter++;

                // Example: after the 6th and 12th icons, a spacer row is added and then a fresh
                // row, so the 7th icon starts a new line.
                if (counter % 6 == 0)
                {
                    baseLayout = _scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));
                    baseLayout.AddChild(new VBorderSpacingControl(8));
                    baseLayout = _scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));
                }
            }
            else
            {
                // Coins are summed rather than shown as icons. Example: coin presents of 100 and
                // 250 give 350.
                _moneyValue += presentData.Value;
            }
        }

        // With no coins, IsActive is false and Money is left unset.
        if (_moneyValue != 0)
        {
            IsActive = true;
            Money = Helper.FormatNumberWithSeparator(_moneyValue);
        }
        else
        {
            IsActive = false;
        }

        // Update is deferred by one frame.
        Helper.Wait1Frame(Update, null);
    }

    private void ItemClickHandler()
    {
        // Guards clicks that arrive before the hint exists.
        if (_hint == null)
        {
            return;
        }

        BankBonusItem currentItem = _items[_hint.ActiveTarget.Id];

        PanelData data = new PanelData();

        // NGUI color tags wrap the description in one color and " x" plus the quantity in another.
        // Example: a value of 3 ends in " x3".
        data.Set("text", "[C1C1BF]" + BankOffer.GetPresentDescription(currentItem.PresentData) + "[-][909BB0] x" + currentItem.PresentData.Value + "[-]");
        // The offset follows the scroll's absolute Y so the hint lines up with scrolled content.
        data.Set("offset", new Vector3(0, _scroll.AbsoluteYOffset, 0));

        _hint.SetData(data);
    }
}
