/*
 * Boost item cell built on ResourceItem. For city skins it adds a bonus block listing the skin's
 * boosts. Before a plain use it asks the player to reactivate an existing boost. A successful
 * buy-and-use validation sets a flag, so the next Use skips that prompt once.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

class BuyableBoostItem : ResourceItem
{
    public BuyableBoostItem()
        : base("GameItem")
    {
    }

    public override Transform ContentTransform
    {
        // Child content goes under the Background object found by InnerContent.
        get { return InnerContent.transform; }
    }

    private bool _isBuyAndUse;
    private ShopItemBonusBlock _bonusBlock;

    #region Overrides of BaseItem

    protected override void CreateControls()
    {
        base.CreateControls();

        // The bonus block and its spacing are created only once. Later calls show the block again
        // and refill it with the current skin's boosts.
        if (Item.Type == ItemType.CitySkin)
        {
            if (_bonusBlock == null)
            {
                AddTopSpacing();
                _bonusBlock = IoCSetup.Resolve<ShopItemBonusBlock>();
                AddChild(_bonusBlock);
                AddBottomSpacing();
            }
            else
            {
                _bonusBlock.Visible = true;
            }
            var skinBoosts = CoreBase.Game.Dictionary.CitySkins[Item.Value].Boosts;
            _bonusBlock.FillBoosts(skinBoosts, AutoLoadImage);
        }
    }

    protected virtual void AddBottomSpacing()
    {
    }

    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(220));
    }

    public override void Use()
    {
        if (!_isBuyAndUse)
        {
            var boostType = DataHelper.ItemTypeToBoostType(Item.Type);
            if (DataHelper.HasToReActiveBoost(Item))
            {
                PanelManager.ShowActivateBoostDialog(Item, boostType, () => FireUseClick(false));
                SoundManager.Instance.PlaySoundByName("click_base");
                return;
            }
        }

        // The flag is cleared before base.Use, so only one use skips the prompt.
        _isBuyAndUse = false;
        base.Use();
    }

    #endregion

    #region Overrides of ResourceItem

    protected override void BuyAndUseValided(bool result)
    {
        if (result)
        {
            _isBuyAndUse = true;
        }
        base.BuyAndUseValided(result);
    }
    #endregion
}
