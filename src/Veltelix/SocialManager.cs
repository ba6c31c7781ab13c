/*
 * Fills in the base social manager's name-color and label-spacing hooks with fixed values.
 */
using UnityEngine;

namespace Veltelix
{
 /**
     * Real implementation of social manager.
     */
    public class SocialManager : Social.SocialManager
    {
        public SocialManager() : base()
        {
        }

        protected override string GetSocialNameColor()
        {
            return "C6C2C2";
        }

        protected override string GetLabelSpacing()
        {
            // Two newline characters, returned unchanged on every call.
            return "\n\n";
        }
    }
}
