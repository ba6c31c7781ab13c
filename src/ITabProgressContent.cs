/// <summary>
/// A tab whose content runs a process (training, marches, healing): its tab button shows while
/// it runs.
/// </summary>
public interface ITabProgressContent
{
	event EmptyHandler ProgressStarted;
	event EmptyHandler ProgressFinished;
	bool IsProgressActive { get; }
}
