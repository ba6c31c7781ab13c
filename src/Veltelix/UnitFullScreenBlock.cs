
/*
 * Full-screen unit view, built from a skin name, with a top border added at its top.
 */
namespace Veltelix
{
    public class UnitFullScreenBlock : global::UnitFullScreenBlock
    {
        public UnitFullScreenBlock(string skin) : base(skin)
        {
        }

        protected override void AddTopBorder()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true));
        }
    }
}
