/*
 * Builds a scrolling list with one tile per VIP level from the game dictionary. Only the tile for
 * the user's active level is expanded, and all other tiles are collapsed. After one frame, the
 * view scrolls past the collapsed tiles of lower levels. Each tile reports expand and collapse
 * clicks through ShowMoreHandler, which waits a frame for layout and then scrolls to the clicked
 * position. _tiles keeps creation order, and both scroll sums rely on that order.
 */
using System.Collections.Generic;

using Braredex.Vikings.Server.API.Dictionary;

public class VipAccoutInfoContent : VerticalDynamicContent
{
    private Scroll _scroll;
    private List<VipMoreInfoTile> _tiles;
    
    public VipAccoutInfoContent()
        :base("EmptyControl", 768)
    {
        
    }

    protected virtual void AddUpSpacing()
    {
        var upSpacing = AddChild<SpacingControl>(new SpacingControl(0, 5));
    }
    
    #region Controls
    
    protected override void CreateControls()
    {
        base.CreateControls();
        AddUpSpacing();
        _scroll = new Scroll();
        AddChild<Scroll>(_scroll);
        _tiles = new List<VipMoreInfoTile>();
        // Adds up the heights of collapsed tiles whose Id is below the user's level. For example,
        // with levels 1, 2 and 3, an active Id of 3 and each height at 100, the sum is 200. Each
        // height is read after ForceHide.
        int scrollShift = 0;
        var isActive = CoreBase.Game.User.VipStatusData.Status == VipStatusType.Active;
        var activeId = CoreBase.Game.User.VipStatusData.Id;
        
        foreach (var pair in CoreBase.Game.Dictionary.VipLevels)
        {
            var tile = IoCSetup.Resolve<VipMoreInfoTile>(pair.Value.Id);
            tile.ClickShowHandler += ShowMoreHandler;
            _scroll.AddChild<VipMoreInfoTile>(tile);
            _tiles.Add(tile);
            if (isActive && pair.Value.Id == activeId)
            {
                tile.ForceShow();
            }
            else
            {
                tile.ForceHide();
                if (pair.Value.Id < activeId)
                {
                    scrollShift += tile.TileHeight;
                } 
            }
        }
        
        // Waits one frame so the scroll can recompute its bounds with the new tiles. The shift is
        // then clamped to MaxScrollAbsolutePosition.
        Helper.Wait1Frame(() =>
        {
            _scroll.Update();
            _scroll.ScrollToPosition(scrollShift > _scroll.MaxScrollAbsolutePosition ? 
                _scroll.MaxScrollAbsolutePosition 
                : scrollShift);
        });
    }
    #endregion
    
    public override void Clean()
    {
        base.Clean();
        // _tiles stays null until CreateControls runs.
        if (_tiles != null)
        {
            _tiles.Clear();
        }
    }

    private void ShowMoreHandler(int index, bool isShow)
    {
        Helper.Wait1Frame(() =>
                          {
                              _scroll.Update();
                              // Update runs even on collapse so the scroll bounds shrink, but only
                              // expanding moves the view.
                              if (!isShow) { return; }
                              var scrollPosition = 0;
                              // Sums the heights of tiles 0 through index-2. For example, index 3
                              // adds _tiles[0] and _tiles[1], and an index of 1 or lower leaves
                              // the position at 0.
                              for (int i = 0; i < index - 1; i++)
                              {
                                  scrollPosition += _tiles[i].TileHeight;
                              }

                              _scroll.ScrollToPosition(scrollPosition > _scroll.MaxScrollAbsolutePosition ?
                                                       _scroll.MaxScrollAbsolutePosition
                                                           : scrollPosition);
                          });
    }
}
