/*
 * Fills the item list of a detailed offer: a spacer first, then one special row for a boost-skin
 * present when the proposal is not for sale and contains one, then a bonus row for each remaining
 * present. Child controls go under the 'childs' transform of the instance.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

namespace BankPanelSwiped
{
	public class BankDetailedOfferItemsListControl : DynamicControl
	{
		private readonly ProposalData _proposalData;

		private Data.PresentData _cityBoostSkinPresent;

		public BankDetailedOfferItemsListControl(ProposalData proposalData) : base("BankPanelSwiped/BankDetailedOfferPanel/BankDetailedOfferItemsListControl")
		{
			_proposalData = proposalData;
		}

        public override UnityEngine.Transform ContentTransform
        {
            get
            {
                return Instance.transform.Find("childs");
            }
        }

		protected override void CreateControls()
		{
			base.CreateControls();
			IsFlexibleHeight = true;
			IsFlexibleWidth = true;

			AddChild<VBorderSpacingControl>(new VBorderSpacingControl(4));

			// Must run before GetVisiblePresents, which reads this field to drop the boost-skin
			// present from the ordinary rows.
			_cityBoostSkinPresent = GetCityBoostSkinPresent();

			List<PresentData> presents = GetVisiblePresents();

			if (_cityBoostSkinPresent != null)
			{
				AddChild<BankSpecialItemControl>(new BankSpecialItemControl(_cityBoostSkinPresent, "BankPanelSwiped/BankSpecialItemListControl"));
			}

			for (int j = 0; j < presents.Count; j++)
			{
				AddChild<BankBonusItem>(new BankBonusItem(presents[j], "BankPanelSwiped/BankBonusItemList"));
			}
		}

		/// <summary>
		/// Возвращает список видимых презентов. Презент со скином городского бафа не добавляется.
		/// </summary>
		/// <returns>The visible presents.</returns>

		private List<PresentData> GetVisiblePresents()
		{
			// A copy, so removing entries leaves _proposalData.Presents.List untouched.
			List<PresentData> presents = new List<PresentData>(_proposalData.Presents.List);
			// Iterates backwards so RemoveAt does not shift entries still to be checked; every
			// present sharing the skin's ItemId is dropped, not only the first.
			for (int i = presents.Count - 1; i >= 0; i--)
			{
				PresentData present = presents[i];
				if (_cityBoostSkinPresent !=null && _cityBoostSkinPresent.ItemId == present.ItemId)
				{
					presents.RemoveAt(i);
				}
			}
			return presents;
		}

		/// <summary>
		/// Получить презент содержащий скин городского бафа
		/// </summary>
		/// <returns>The city boost skin present or null if not found.</returns>
		private PresentData GetCityBoostSkinPresent()
		{
			// For-sale proposals never get a special row; otherwise the first present whose
			// dictionary item has type BoostSkin is returned, and presents absent from the
			// dictionary are skipped.
			if (_proposalData.Type != ProposalType.ForSale)
			{
				List<PresentData> presents = _proposalData.Presents.List;
				for (int i = 0; i < presents.Count; i++)
				{
					PresentData item = presents[i];
					DictionaryInfo.Item getItem;
					if (CoreBase.Game.Dictionary.Items.TryGetValue(item.ItemId, out getItem) && getItem.Type == ItemType.BoostSkin)
					{
						return item;
					}
				}
			}
			return null;
		}
	}
}
