/*
 * Implements IColorsHelper with fixed color tags in the bracketed hex form that NGUI labels read
 * as a color change. There is one tag per named level, Simple through Legendary, plus White.
 */
namespace Veltelix
{
	public class ColorsHelper : IColorsHelper
	{
		public string GetSimpleColor()
		{
			return "[80807f]";
		}

		public string GetUsualColor()
		{
			return "[c1c1bf]";
		}

		public string GetUnusualColor()
		{
			return "[1b7e20]";
		}

		public string GetMagicColor()
		{
			return "[004ec2]";
		}

		public string GetEpicColor()
		{
			return "[8c0eab]";
		}

        public string GetLegendaryColor()
        {
            return "[886720]";
        }

        public string GetWhiteColor()
        {
            return "[ffffff]";
        }
	}
}
