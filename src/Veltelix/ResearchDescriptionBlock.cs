namespace Veltelix
{
	public class ResearchDescriptionBlock : global::ResearchDescriptionBlock
	{
		public ResearchDescriptionBlock(bool isResearch) : base(isResearch)
		{
		}

		/// <summary>The research's level out of its last, e.g. "3/10".</summary>
		protected override string GetAdditionalInfoString(int currentLevel, int maxLevel)
		{
			return string.Format("{0}/{1}", currentLevel, maxLevel);
		}
	}
}
