/*
 * Builds a swipeable bank panel that lists the user's proposals and keeps an indicator row, a
 * price block, an items block and a background gradient in step with the selected offer.
 * CreateControls builds the background, swipe list, hint, offers and blocks in that order, shows
 * offer 0, and only then subscribes to bank, purchase and user events; Clean removes those
 * subscriptions and reports close statistics unless an offer was selected. State is shared with
 * other code through Data keys such as "visibleOffers", "sortedOffers", "refreshClicksCount",
 * "withoutRegular" and "requiredMoney". Offers are shown grouped by type: Cash, Discount, BigPack,
 * Supplemental, then Regular.
 */
using System.Collections.Generic;
using Data;
using EZData;
using BankPanelSwiped;
using Braredex.Vikings.Server.API.Dictionary;

namespace BankPanelSwiped
{
	using UnityEngine;

	public class BankPanelContent : DynamicControl
	{
		/// <summary>
		/// Static, so it is shared by every instance; each constructor resets it to false, and
		/// Clean skips the close statistics when it is true.
		/// </summary>
		public static bool IsAnyOfferSelected;
		
		private SwipeListBox _swipeListBox;
		private int _currentOfferIndex;
		private ProposalData _currentProposal;
		private ProposalType _backgroundType;
		/// <summary>
		/// Offers in display order, which matches the swipe list's child order because
		/// AddOffersByType appends to both in the same loop order.
		/// </summary>
		private List<ProposalData> _sortedOffers;
		/// <summary>
		/// Proposal ids of offers that have been shown at least once, without duplicates; stored in
		/// Data so the list carries over when the panel is rebuilt.
		/// </summary>
		private List<int> _visibleOffers;

		private BankSwipeIndicatorControl _swipeIndicator;
		private BankOfferPriceBlock _offerPriceBlock;
		private BankOfferItemsBlock _itemsBlock;

		private BankHintControl _hint;
		private DynamicControl _background;

		public BankPanelContent() : base("EmptyControl")
		{
			IsAnyOfferSelected = false;
		}

		public override void Clean()
		{
			// A missing "sortedOffers" entry falls back to an empty list, so the statistics call
			// always gets a list.
			var refreshClicksCount = Data.Get<int>("refreshClicksCount");
			var sortedOffers = Data.Get<List<ProposalData>>("sortedOffers") ?? new List<ProposalData>();

			base.Clean();

			CoreBase.Game.BankManager.Changed -= BankChangedHandler;
			CoreBase.Server.Bank.PurchaseCompleted -= PurchaseCompletedHandler;
			CoreBase.Game.UserManager.UserChanged -= UserChangedHandler;

			if (!IsAnyOfferSelected)
			{
				// Reports the refresh click count together with an array built from the seen offer
				// ids and the display-ordered offers.
				BillingStatistics.BankWindowCloseEvent(refreshClicksCount, CoreBase.Game.BankManager.InitOffersArray(_visibleOffers, sortedOffers));
			}
			
			_visibleOffers = null;
			// Assumes CreateControls has run, because _swipeIndicator is used here without a null
			// check.
			_swipeIndicator.ItemSelected -= IndicatorItemSelectedHandler;
			_swipeIndicator = null;
			if (_hint != null)
			{
				_hint.Clean();
				_hint = null;
			}
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			IsFlexibleHeight = IsFlexibleWidth = true;

			_background = AddChild(new DynamicControl("BankPanelSwiped/BankPanelBackground"));
			AddChild<BankPanelRefreshOffersControl>();
			_background.AddChild(new VBorderSpacingControl(12));

			// Restores ids already seen from Data, so an offer counts as seen only once even
			// across panel rebuilds.
			_visibleOffers = Data.Get<List<int>>("visibleOffers") ?? new List<int>();
			InitSwipeBox();

			_hint = new BankHintControl(_swipeListBox.Instance, 50);
			Data.Set("hint", _hint);

			AddOffers();

			_swipeIndicator = new BankSwipeIndicatorControl();
			_swipeIndicator.ItemSelected += IndicatorItemSelectedHandler;
			_background.AddChild(_swipeIndicator);

			_offerPriceBlock = _background.AddChild<BankOfferPriceBlock>();
			_itemsBlock = _background.AddChild<BankOfferItemsBlock>();
			// Needs the price and items blocks created first; it also reads child 0, which is
			// absent when the offer list is empty.
			OfferSelectedHandler(_currentOfferIndex);

			// Subscriptions come last so that no handler can run before the swipe list and blocks
			// exist.
			CoreBase.Game.BankManager.Changed += BankChangedHandler;
			CoreBase.Server.Bank.PurchaseCompleted += PurchaseCompletedHandler;
			CoreBase.Game.UserManager.UserChanged += UserChangedHandler;
		}

		/// <summary>
		/// Sets up a cyclic, auto-scrolling list whose ItemVisible and ItemSelected events drive
		/// OfferVisibleHandler and OfferSelectedHandler; the height is always fixed at 376.
		/// </summary>
		private void InitSwipeBox()
		{
			_swipeListBox = _background.AddChild<SwipeListBox>();
			_swipeListBox.IsCyclic = true;
			_swipeListBox.ScrollAutoSpeed = 2.5f;
			_swipeListBox.ItemVisible += OfferVisibleHandler;
			_swipeListBox.ItemSelected += OfferSelectedHandler;

			// Width is made flexible only on a newly added size controller; an existing controller
			// keeps its width setting.
			if (_swipeListBox.PreferableSizeController == null)
			{
				_swipeListBox.PreferableSizeController = _swipeListBox.Instance.AddComponent<PreferableSizeController>();
				_swipeListBox.PreferableSizeController.Width.Type = PreferableSizeController.SizeType.Flexible;
			}

			_swipeListBox.PreferableSizeController.Height.Type = PreferableSizeController.SizeType.Const;
			_swipeListBox.PreferableSizeController.Height.Const = 376;

			_swipeListBox.ContentTransformWidget.pivot = UIWidget.Pivot.Left;
			_swipeListBox.VPosition = UISwipeListBox.VerticalPosition.Center;
		}

		/// <summary>
		/// Rebuilds _sortedOffers from scratch but only appends children to the swipe list, so
		/// callers other than CreateControls must empty the list first (BankChangedHandler calls
		/// ResetList).
		/// </summary>
		private void AddOffers()
		{
			_sortedOffers = new List<ProposalData>();

			AddOffersByType(ProposalType.Cash);
			AddOffersByType(ProposalType.Discount);
			AddOffersByType(ProposalType.BigPack);
			AddOffersByType(ProposalType.Supplemental);

			var withoutRegular = Data.Get<bool>("withoutRegular");

			if (!withoutRegular)
			{
				AddOffersByType(ProposalType.Regular);
			}

			_currentOfferIndex = 0;
		}

		/// <summary>
		/// Keeps the order of User.Proposals within a type. Example: proposals [Regular A, Cash B,
		/// Cash C] give display order B, C, A, because Cash is added before Regular.
		/// </summary>
		private void AddOffersByType(ProposalType type)
		{
			var visibleOffers = new List<ProposalData>();
			var list = CoreBase.Game.User.Proposals;

			for (var i = 0; i < list.Count; i++)
			{
				var offer = list[i];

				if (offer.Type != type)
				{
					continue;
				}

				visibleOffers.Add(offer);
			}

			_sortedOffers.AddRange(visibleOffers);
			// Runs on every call, even when no offer of this type exists.
			Data.Set("sortedOffers", _sortedOffers);

			var offersCount = visibleOffers.Count;

			if (offersCount == 0)
			{
				return;
			}

			for (var i = 0; i < visibleOffers.Count; i++)
			{
				var offer = visibleOffers[i];
				var offerControl = _swipeListBox.AddChild(new BankOffer(offer));

				// Anchors each card's top and bottom to the swipe list's transform.
				UIRect.AnchorPoint topAnchor = new UIRect.AnchorPoint();
				topAnchor.target = _swipeListBox.Instance.transform;
				UIRect.AnchorPoint bottomAnchor = new UIRect.AnchorPoint();
				bottomAnchor.target = _swipeListBox.Instance.transform;
				offerControl.UIWidget.topAnchor = topAnchor;
				offerControl.UIWidget.bottomAnchor = bottomAnchor;
			}
		}

		private void UpdateBackground()
		{
			// _backgroundType starts at the enum's default value, so a first offer of that type
			// leaves the gradient at its prefab color.
			if (_backgroundType == _currentProposal.Type)
			{
				return;
			}

			// Stored before the sprite lookup, so if the sprite is missing, it is not looked up
			// again until the type changes.
			_backgroundType = _currentProposal.Type;

			var gradientSprite = _background.Instance.transform.Find("gradient")
											.GetComponentInChildren<UISprite>();

			if (gradientSprite == null)
			{
				return;
			}

			switch (_backgroundType)
			{
				case ProposalType.Regular:
					gradientSprite.color = Helper.ColorFromInt(0x9A, 0x99, 0x99);
					break;
				case ProposalType.Supplemental:
					gradientSprite.color = Helper.ColorFromInt(0x85, 0x00, 0x00);
					break;
				case ProposalType.BigPack:
					gradientSprite.color = Helper.ColorFromInt(0xFF, 0x9C, 0x00);
					break;
				// Discount and Cash share the blue gradient; any type not listed here leaves the
				// color unchanged.
				case ProposalType.Discount:
				case ProposalType.Cash:
					gradientSprite.color = Helper.ColorFromInt(0x20, 0x59, 0xCD);
					break;
			}
		}

		private void IndicatorItemSelectedHandler(int index)
		{
			_swipeListBox.SelectItem(index);
		}

		/// <summary>
		/// Rebuilds everything after a bank change and explicitly refreshes the blocks for offer 0.
		/// </summary>
		private void BankChangedHandler()
		{
			_swipeListBox.ResetList();
			AddOffers();

			_currentOfferIndex = 0;
			_swipeListBox.SelectItem(_currentOfferIndex);
			OfferSelectedHandler(_currentOfferIndex);
		}

		private void PurchaseCompletedHandler(Server.SocketEventData v)
		{
			var requiredMoney = Data.Get<int>("requiredMoney");

			// Only a negative "requiredMoney" closes the panel after a purchase; zero or a missing
			// key keeps it open.
			if (requiredMoney < 0)
			{
				PanelManager.Back();
			}
		}

		private void UserChangedHandler()
		{
			var requiredMoney = Data.Get<int>("requiredMoney");

			// Closes the panel once the user can afford a positive required amount. Example:
			// required 500, money rising from 300 to 600 closes it.
			if (requiredMoney > 0 && CoreBase.Game.User.Money >= requiredMoney)
			{
				PanelManager.Back();
			}
		}

		private void OfferSelectedHandler(int index)
		{
			// The index is stored even when no offer exists at it, as with an empty list.
			_currentOfferIndex = index;
			var child = _swipeListBox.GetChild(_currentOfferIndex) as BankOffer;
			if (child == null)
			{
				return;
			}
			_currentProposal = child.ProposalData;

			// Blocks are updated with the new proposal before the indicator and the background.
			_itemsBlock.UpdateView(_currentProposal);
			_offerPriceBlock.UpdateView(_currentProposal, index);
			_swipeIndicator.UpdateView(_currentOfferIndex, _swipeListBox.ChildCount);
			UpdateBackground();
		}

		private void OfferVisibleHandler(int index, bool visible)
		{
			if (visible)
			{
				var offer = _swipeListBox.GetChild(index) as BankOffer;

				// Records only the first sighting of each proposal id.
				if (!_visibleOffers.Contains(offer.ProposalId))
				{
					_visibleOffers.Add(offer.ProposalId);
					Data.Set("visibleOffers", _visibleOffers);
				}
			}
		}
	}
}
