using System;

/// <summary>How a clan battle report's row shows its date.</summary>
public interface IAllianceBattleMailListItemHelper
{
    string FormatDateTime(DateTime date);
}
