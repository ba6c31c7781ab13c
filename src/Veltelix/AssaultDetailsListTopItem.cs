/*
 * Header item of the assault details list, built with the
 * "Assault/AssaultDetailsListTopItemWOButtons" layout. It exposes two bindable bool properties
 * that say whether the speedup and cancel buttons are disabled. It sets the preferred size from
 * the attack state and formats its counts with NGUI color and bold tags.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

namespace Veltelix
{
	public class AssaultDetailsListTopItem : global::AssaultDetailsListTopItem
	{
		private readonly Property<bool> _privateSpeedupBtnDisabledProperty = new Property<bool>();

		private readonly Property<bool> _privateCancelBtnDisabledProperty = new Property<bool>();

		public AssaultDetailsListTopItem(AssaultData assault, bool showButtons) 
			: base(assault, showButtons, "Assault/AssaultDetailsListTopItemWOButtons")
		{
			// The speedup button starts disabled. UpdateData enables it only for stopped assaults.
			SpeedupBtnDisabled = true;
		}

		public Property<bool> SpeedupBtnDisabledProperty
		{
			get
			{
				return _privateSpeedupBtnDisabledProperty;
			}
		}
		
		public bool SpeedupBtnDisabled
		{
			get
			{
				return SpeedupBtnDisabledProperty.GetValue();
			}
			set
			{
				SpeedupBtnDisabledProperty.SetValue(value);
			}
		}
		
		public Property<bool> CancelBtnDisabledProperty
		{
			get
			{
				return _privateCancelBtnDisabledProperty;
			}
		}
		
		public bool CancelBtnDisabled
		{
			get
			{
				return CancelBtnDisabledProperty.GetValue();
			}
			set
			{
				CancelBtnDisabledProperty.SetValue(value);
			}
		}

		public override Point PreferableSize
		{
			get
			{
				if (_preferableSizeController != null)
				{
					// Sets currentControlSize on every size query, before base computes the size:
					// 293 once the attack has started, 396 before that.
					_preferableSizeController.SetParameter("currentControlSize", IsAttackStarted ? 293 : 396);
				}
				
				return base.PreferableSize;
			}
		}

		protected override void UpdateData()
		{
			base.UpdateData();
			// A stopped assault enables speedup and disables cancel. Other statuses leave both
			// flags as they were.
			if (_assaultData.Status == AssaultStatus.Stopped)
			{
				SpeedupBtnDisabled = false;
				CancelBtnDisabled = true;
			}
		}

		protected override string FormatAssaultMembers ()
		{
			// In "[b][6b3005]3/[-]5[-][/b]", the current count and the slash use 6b3005. The first
			// [-] pops back to 461e1a for the maximum, 5.
			return "[461e1a]" + Language.WarBloc_Dialog.ParticipantsOfOnslaught + " " + "[b][6b3005]" + _assaultData.CurrentMarches + "/[-]" + _assaultData.MaxMarches + "[-][/b]";
		}

		protected override string FormatMilitaryCount ()
		{
			// Same pattern as FormatAssaultMembers, with current and maximum units passed through
			// Helper.FormatNumberWithSeparator with "," as separator.
			return "[461e1a]" + Language.OnslaughtMoreDetailed_Dialog.TotalForces + " " + "[b][6b3005]" + Helper.FormatNumberWithSeparator((double)_assaultData.CurrentUnits, 0, ",", false) + "/[-]" + Helper.FormatNumberWithSeparator((double)_assaultData.MaxUnits, 0, ",", false) + "[-][/b]";
		}

		protected override string FormatUnitsCount(int count)
		{
			// Only the number is styled. Any label text comes from the base class.
			return string.Format("[b][6b3005]{0}[-][/b]", Helper.FormatNumberWithSeparator((double)count, ",", false));
		}
	}
}
