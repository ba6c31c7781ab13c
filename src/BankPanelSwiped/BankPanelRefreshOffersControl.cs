/*
 * Drives the bank's refresh-offers button and its countdown. A bank change sets the next allowed
 * refresh time and raises a static event, so that every live instance recalculates its state.
 * While the countdown runs, FrameUpdate recalculates each frame. A click increments the shared
 * "refreshClicksCount" Data entry, which BankPanelContent.Clean reports, switches to the
 * refreshing state and asks BankManager to refresh.
 */
using System;

namespace BankPanelSwiped
{
	using Data;
	using EZData;

	public class BankPanelRefreshOffersControl : DynamicControl
	{
		/// <summary>
		/// Static and shared by all instances: each instance subscribes in CreateControls and must
		/// unsubscribe in Clean.
		/// </summary>
		static private event EmptyHandler ClickedEvent;

		private int _refreshClicksCount = 0;
		
		/// <summary>
		/// IsSimple, IsRefreshing and IsCounting form the button's display state;
		/// UpdateBindingsHandler always clears IsRefreshing and sets IsSimple to the opposite of
		/// IsCounting.
		/// </summary>
		private readonly Property<bool> _privateIsRefreshingProperty = new Property<bool>();
		public Property<bool> IsRefreshingProperty
		{
			get { return _privateIsRefreshingProperty; }
		}
		public bool IsRefreshing
		{
			get { return IsRefreshingProperty.GetValue(); }
			set { IsRefreshingProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateIsSimpleProperty = new Property<bool>();
		public Property<bool> IsSimpleProperty
		{
			get { return _privateIsSimpleProperty; }
		}
		public bool IsSimple
		{
			get { return IsSimpleProperty.GetValue(); }
			set { IsSimpleProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateIsCountingProperty = new Property<bool>();
		public Property<bool> IsCountingProperty
		{
			get { return _privateIsCountingProperty; }
		}
		public bool IsCounting
		{
			get { return IsCountingProperty.GetValue(); }
			set { IsCountingProperty.SetValue(value); }
		}

		private readonly Property<string> _privateTimerTextProperty = new Property<string>();
		public Property<string> TimerTextProperty
		{
			get { return _privateTimerTextProperty; }
		}
		public string TimerText
		{
			get { return TimerTextProperty.GetValue(); }
			set { TimerTextProperty.SetValue(value); }
		}

		private readonly Property<string> _privateCaptionProperty = new Property<string>();
		public Property<string> CaptionProperty
		{
			get { return _privateCaptionProperty; }
		}
		public string Caption
		{
			get { return CaptionProperty.GetValue(); }
			set { CaptionProperty.SetValue(value); }
		}

		public BankPanelRefreshOffersControl() : base ("BankPanelSwiped/BankPanelRefreshOffersControl"){}

		public void RefreshBtnClick()
		{
			// Reads the count from Data rather than the field, so clicks add up across instances
			// that share the same Data.
			_refreshClicksCount = Data.Get<int>("refreshClicksCount");
			_refreshClicksCount++;
			Data.Set("refreshClicksCount", _refreshClicksCount);
			
			SoundManager.Instance.PlaySoundByName("update_propositions", string.Empty);
			IsSimple = false;
			IsRefreshing = true;
			IsCounting = false;
			
			Caption = Language.Message.ProposalBankHasBeenUpdatedNecessaryToReturnToMenuOfBank;
			
			CoreBase.Game.BankManager.RefreshOffers();
		}

		public override void Clean()
		{
			ClickedEvent -= UpdateBindingsHandler;
			CoreBase.Game.BankManager.Changed -= BankChangedHandler;
			
			base.Clean();
		}
		
		protected override void CreateControls()
		{
			base.CreateControls();
			ExcludeFromLayout = true;
			IsSimple = true;
			IsRefreshing = false;
			IsCounting = false;

			UpdateBindingsHandler();
			ClickedEvent += UpdateBindingsHandler;
			CoreBase.Game.BankManager.Changed += BankChangedHandler;
		}

		protected override void FrameUpdate()
		{
			base.FrameUpdate();
			// Stops recomputing once the countdown reaches zero, because UpdateBindingsHandler
			// then clears IsCounting.
			if (IsCounting)
			{
				UpdateBindingsHandler();
			}
		}

		static private void FireClicked()
		{
			if (ClickedEvent != null)
			{
				ClickedEvent();
			}
		}

		void BankChangedHandler()
		{
			// The extra second offsets the truncation in UpdateBindingsHandler: with a 60-second
			// wait, the first difference is about 60.99, which truncates to 60.
			CoreBase.Game.BankManager.NextOffersRefresh = DateTime.Now.AddSeconds(BankManager.TimeToRefreshAvailable + 1);
			FireClicked();
		}

		void UpdateBindingsHandler()
		{
			// The cast truncates toward zero, so a remaining 0.9 seconds gives 0, which ends the
			// countdown.
			int diffSeconds = (int)(CoreBase.Game.BankManager.NextOffersRefresh - DateTime.Now).TotalSeconds;
			IsCounting = diffSeconds > 0;
			IsSimple = !IsCounting;
			IsRefreshing = false;
			TimerText = Helper.SecondsToStringWithout0MinSec(diffSeconds);
		}
	}
}
