/*
 * News entry block whose preferred height is the summed heights of its text, title, frame and news
 * image widgets plus 85, while the width comes from the base class.
 */
using UnityEngine;

namespace Veltelix
{
    public class NewsDetailsBlock : global::NewsDetailsBlock
    {
        public override Point PreferableSize
        {
            get
            {
                // Children are looked up by path under "container", and their bounds are measured
                // relative to the block's root transform.
                var titleText = Instance.transform.Find("container/text");
                var title = Instance.transform.Find("container/title");
                var image = Instance.transform.Find("container/Frame");
                var newsImage = Instance.transform.Find("container/NewsImage");
                var titleLabelLimits = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform, titleText);
                var titleLimits = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform, title);
                var imageLimits = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform, image);
                var newsImageLimits = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform, newsImage);

                // Example: heights of 40, 30, 200 and 100 give 40+30+200+100+85 = 455 after
                // rounding.
                return new Point(
                        base.PreferableSize.X,
                        Mathf.RoundToInt(titleLabelLimits.size.y + titleLimits.size.y + imageLimits.size.y + newsImageLimits.size.y + 85)
                );
            }
        }
    }
}
