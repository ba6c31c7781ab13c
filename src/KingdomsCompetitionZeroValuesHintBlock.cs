/*
 * Decides whether to show the zero-values hint. Closing the hint stores the server start time in
 * PlayerPrefs. TryShow hides the hint while the stored time is within 30 of the current start
 * time, or once server working time exceeds 7200.
 */
using System;
using System.Globalization;
using UnityEngine;

public class KingdomsCompetitionZeroValuesHintBlock : DynamicControl
{
	private const string KEY = "Vikings.KingdomsCompetition.ZeroValuesHint";

	private const double TOLERANCE = 30.0;

	private const double MAX_SHOW_TIME = 7200.0;

	public KingdomsCompetitionZeroValuesHintBlock() : base("Competitions/Kingdom/KingdomsCompetitionZeroValuesHintBlock")
	{
	}

	public void CloseClick()
	{
		PlayerPrefs.SetString(KEY, CoreBase.Game.ServerStartTime.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
		this.Visible = false;
		this.ParentPanel.Update();
	}

	public void TryShow()
	{
		// A missing key reads as "0". Both the write and this read use the invariant culture, so
		// the stored number parses the same on any locale. Example: stored 1000 and start time
		// 1020 differ by 20, so the hint stays hidden.
		double num = double.Parse(PlayerPrefs.GetString(KEY, "0"), CultureInfo.InvariantCulture);
		if (Math.Abs(num - CoreBase.Game.ServerStartTime) < TOLERANCE || CoreBase.Game.ServerWorkingTime > MAX_SHOW_TIME)
		{
			this.Visible = false;
		}
		else
		{
			this.Visible = true;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.TryShow();
	}
}
