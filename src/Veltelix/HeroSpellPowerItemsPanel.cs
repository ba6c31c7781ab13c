/*
 * Builds the spell-power item list with a top border, a 5-unit spacer inside the background and no
 * other spacing. FillList loads the items once, clears the scroll, and sorts them by value. It
 * then adds each item after a 3-unit gap and defers its icon loading.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
	public class HeroSpellPowerItemsPanel : global::HeroSpellPowerItemsPanel
	{
		protected override void TopBorder()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true));
        }

		protected override void AddTopSpacing()
		{
			_background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
		}

		protected override void AddBottomSpacing()
        {
        }

        protected override void AddSpacing()
        {
        }

		protected override void FillList()
		{
			// The item list is fetched only on the first fill and reused afterwards.
			if (_itemList == null)
			{
				_itemList = GetSpellPowerItems();
			}

			_scroll.CleanChilds();

			// Returning it2 minus it1 puts higher values first; for example, values 5 and 20 end
			// up ordered 20, 5.
			_itemList.Sort((DictionaryInfo.Item it1, DictionaryInfo.Item it2) => { return it2.Value - it1.Value; });

			for (var i = 0; i < _itemList.Count; i++)
			{
				var item = _itemList[i];
				var itemControl = new ResourceItem("GameItem");
				itemControl.SetItem(item);
				itemControl.UseClick += ItemOnUseClick;
				_scroll.AddChild<SpacingControl>(new SpacingControl(0, 3));
				_scroll.AddChild(itemControl);
				// Image loading is handed to Helper.WaitFrame with 5 rather than done at once;
				// each lambda captures its own itemControl.
				Helper.WaitFrame(5, () => itemControl.LoadImage());
			}
		}
	}
}
