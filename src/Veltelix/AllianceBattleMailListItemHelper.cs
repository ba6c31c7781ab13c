/*
 * Formats a mail date as local time, using the current culture's general date pattern with short
 * time.
 */
using System;

namespace Veltelix
{
	public class AllianceBattleMailListItemHelper : IAllianceBattleMailListItemHelper
	{
		public string FormatDateTime(DateTime date)
		{
			return date.ToLocalTime().ToString("g");
		}
	}
}
