/*
 * Gives the base social manager a fixed name colour string and double-newline label spacing.
 */
namespace Veltelix.Social
{
    public class SocialManager : global::Social.SocialManager
    {
        protected override string GetSocialNameColor()
        {
            return "C6C2C2";
        }

        protected override string GetLabelSpacing()
        {
            return "\n\n";
        }
    }
}
