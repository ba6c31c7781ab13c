using System;

/// <summary>
/// A skin's date text of an AllianceBattleMailListItem; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IAllianceBattleMailListItemHelper
{
    string FormatDateTime(DateTime date);
}
