/*
 * An experience award whose amount the base reads from the xp key. Its text and icon are fixed,
 * coming from the language strings and client settings.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class XpAward : AwardBase
    {
        public XpAward(JSONNode data)
            : base(data, "xp")
        {
        }

        public override string GetLocalizedDescription()
        {
            return Language.Common.Experience;
        }

        public override string GetIconPath()
        {
            return CoreBase.Game.Dictionary.ClientSettings.XpIconPath;
        }
    }
}
