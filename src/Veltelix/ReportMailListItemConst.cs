using System;

namespace Veltelix
{
	/// <summary>
	/// Date format of the report mail rows in this skin, the same as the alliance battle mail rows.
	/// </summary>
	public class ReportMailListItemConst
	{
		private static readonly AllianceBattleMailListItemHelper _dateHelper = new AllianceBattleMailListItemHelper();

		public static string FormatDateTime(DateTime date)
		{
			return _dateHelper.FormatDateTime(date);
		}
	}
}
