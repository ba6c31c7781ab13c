/*
 * Reuses the user info block with its own prefab, overriding only the power and alliance patterns
 * so the value is also wrapped in bold tags.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldUserInfoResourceBlock : WorldUserInfoBlock
{
    #region Properties
    
    protected override string PowerStringPattern
    {
        get
        {
            return "[dca563]" + Language.Locations_Dialog.Power + "[-] [FFe49c][b]{0}[/b][-]";
        }
    }

    protected override string AllianceStringPattern
    {
        get
        {
            return "[dca563]" + Language.Bookmarks_Dialog.Alliance + ": [-] [FFe49c][b]{0}[/b][-]";
        }
    }

    #endregion

    public WorldUserInfoResourceBlock()
        : base("World/UserInfoResourceBlock")
    {
    }
}
