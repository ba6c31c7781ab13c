/// <summary>An entry of the events list that builds its content only while it is in view.</summary>
public interface ICompetitionItemContainer
{
	void Enable();
	void Disable();
}
