/*
 * Accepts either a ResearchType or an AllianceResearchType and passes it straight to the base. A
 * TopBorderControl goes before the scroll, and nothing goes after it.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
	public class ResearchItemContent : global::ResearchItemContent
	{
		public ResearchItemContent(ResearchType researchType) : base(researchType)
		{
		}

		public ResearchItemContent(AllianceResearchType researchType) : base(researchType)
		{
		}

		protected override void PreScrollBorder()
		{
			AddChild(new TopBorderControl(true));
		}

		protected override void PostScrollBorder()
		{
		}
	}
}
