/// <summary>
/// Abstract progress bar for the current city's recovery queue. Subclasses supply the two color tag
/// prefixes. Each refresh builds the title with the unit count, sets the remaining seconds, and
/// sets the fill to the elapsed share of the total time.
/// </summary>
public abstract class HospitalUnderProgressBlock : ProgressBlock
{
	protected HospitalUnderProgressBlock() : base("BuildingsPanel/Hospital/HospitalUnderProgressBlock")
	{
	}

	protected abstract string GetRecoveringWarriorsColor();
	protected abstract string GetRecoveryQueueColor();

	protected override void UpdateProgressTime()
	{
		base.UpdateProgressTime();

		if (Data == null)
			return;

		var recoveryData = DataHelper.GetRecoveryQueueData(CoreBase.Game.User.CurrentCityId);

		if (recoveryData == null)
			return;

		Title = string.Format(GetRecoveringWarriorsColor() + Language.Lazaret_Dialog.RecoveringWarriors + "[-]",
				GetRecoveryQueueColor() + Helper.FormatNumberWithSeparator(DataHelper.GetRecoveryQueueUnitsNumber(Data.CityId)) + "[-]");

		TimeSeconds = recoveryData.RemainingTime;
		ScrollValue = (recoveryData.TotalTime - recoveryData.RemainingTime) / recoveryData.TotalTime;
	}
}
