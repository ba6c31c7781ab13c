/*
 * Shows a paged user leaderboard inside a background panel. A filter block picks a rating type and
 * period, and each new pair clears the list and asks the server ratings service for entries from
 * offset zero in pages of 20. Responses come back through the Ratings event and are dropped unless
 * they match the current filter. Matching entries are appended as leaderboard rows, and a running
 * offset counts how many have arrived. A load-more control stays in the list while that offset is
 * below the reported total, and clicking it requests the next page from the offset.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

namespace Gui.Rating
{
  public class UsersRatingContent : BackgroundControl
  {
    private ListBox _list;
    private LoadMoreControl _loadMore;
    private RatingType _type;
    private RatingPeriodType _period;
    /// <summary>
    /// Offset of the next page to request: a filter change sets it to zero and each matching
    /// response adds its count.
    /// </summary>
    private int _index;

    public UsersRatingContent(string prefabName = "BackgroundWithoutShadowControl")
      : base(0, prefabName)
    {
    }

    public override void Clean()
    {
      base.Clean();
      // Removes the handler added in CreateControls so responses no longer reach a cleaned
      // control.
      CoreBase.Server.Ratings.Ratings -= new ParameterHandler<RatingsEventData>(this.RatingsHandler);
    }

    protected virtual void AddTopBorder()
    {
      this.AddChild<SpacingControl>(new SpacingControl(2, 7), -1);
    }

    protected virtual void AddBottomBorder()
    {
      this.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12), -1);
    }

    protected override void CreateControls()
    {
      base.CreateControls();
      this.AddTopBorder();
      UsersFilterBlock usersFilterBlock = this.AddChild<UsersFilterBlock>();
      usersFilterBlock.Changed += new Parameter2Handler<RatingType, RatingPeriodType>(this.FilterChangedHandler);
      this._list = new ListBox();
      this._list.DisableInvisibleItems = true;
      // Rows of type RatingListItem have their content shown or hidden with their visibility;
      // other rows, such as the load-more control, fall through the cast and are left alone.
      this._list.ItemVisibleChanged += new Parameter2Handler<DynamicControl, bool>(this.ItemVisibleChangedHandler);
      this.AddChild<ListBox>(this._list, -1);
      this.AddBottomBorder();
      usersFilterBlock.SetFilter(RatingType._1, RatingPeriodType._1);
      CoreBase.Server.Ratings.Ratings += new ParameterHandler<RatingsEventData>(this.RatingsHandler);
    }

    private void ShowLoadMore()
    {
      if (this._loadMore != null)
        return;
      this._loadMore = new LoadMoreControl(Language.Mail_Dialog.ShowFullList, Language.Mail_Dialog.LoadingMessages, (string) null);
      this._loadMore.Clicked += new EmptyHandler(this.LoadMoreClickedHandler);
      this._list.AddChild<LoadMoreControl>(this._loadMore, -1);
    }

    private void HideLoadMore()
    {
      if (this._loadMore == null)
        return;
      this._loadMore.Clean();
      this._loadMore = (LoadMoreControl) null;
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
    {
      (control as RatingListItem)?.SetContentVisible(visible);
    }

    private void FilterChangedHandler(RatingType type, RatingPeriodType period)
    {
      // Choosing the pair already shown is ignored, so the list is neither reloaded nor scrolled
      // back to the top.
      if (this._type == type && this._period == period)
        return;
      this._type = type;
      this._period = period;
      this._index = 0;
      this._loadMore = (LoadMoreControl) null;
      this._list.CleanChilds();
      this._list.ScrollToPosition(0);
      this.FillList();
    }

    private void FillList()
    {
      CoreBase.Server.Ratings.GetRatings(this._type, this._period, this._index, 20);
    }

    private void RatingsHandler(RatingsEventData data)
    {
      if (data.Type != this._type || data.Period != this._period)
        return;
      // Updates are locked while rows are appended, and the scroll position saved here is restored
      // afterward so appending does not move the view.
      this.LockUpdate(true);
      int scrollAbsolutePosition = this._list.ScrollAbsolutePosition;
      // Example: with Total 45, the first page of 20 moves the offset from 0 to 20 and shows
      // load-more, a second click gives 40, and a third page of 5 gives 45, which removes the
      // control.
      this._index += data.Count;
      for (int index = 0; index < data.List.Count; ++index)
      {
        RatingsData data1 = data.List[index];
        // Each row is resolved through IoCSetup with the entry and the User rating type, and the
        // current load-more control is passed as the position argument; it is null until a page
        // has shown it.
        this._list.AddChild<LeaderboardRatingListItem>(IoCSetup.Resolve<LeaderboardRatingListItem>(new object[2]
        {
          (object) data1,
          (object) LeaderboardRatingListItem.RatingType.User
        }), (DynamicControl) this._loadMore);
      }
      if (this._index < data.Total)
        this.ShowLoadMore();
      else
        this.HideLoadMore();
      this.LockUpdate(false);
      this._list.ScrollToPosition(scrollAbsolutePosition);
    }

    private void LoadMoreClickedHandler()
    {
      this.FillList();
    }
  }
}
