/*
 * An award of gold whose amount the base reads from the money key. Its text and icon are fixed and
 * do not depend on the amount.
 */
namespace DictionaryInfo
{
    using SimpleJson;

    public class MoneyAward : AwardBase
    {
        public MoneyAward(JSONNode data)
            : base(data, "money")
        {
        }

        public override string GetLocalizedDescription()
        {
            return Language.Common.Gold;
        }

        public override string GetIconPath()
        {
            return CoreBase.Game.Dictionary.ClientSettings.MoneyIconPath;
        }
    }
}
