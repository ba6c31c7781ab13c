/*
 * Lists alliances in pages of 20 with name/tag search. When built with withRequests, it marks
 * alliances that already have a request entry from the user. CreateControls either fetches the
 * user's requests first, with UserRequestsInfoHandler then calling Initialize, or calls Initialize
 * directly. Initialize subscribes to list replies and either reruns a saved search or reloads as
 * many rows as were loaded before. AllianceListHandler filters by the lowercased search text,
 * sorts by power descending and fills the scroll; a load-more control asks for further pages
 * through RequestMore. Clean stores the scroll position and loaded count so a rebuilt control can
 * restore them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AlliancesListControl : DynamicControl
{
  private const int ALLIANCES_PER_PAGE = 20;
  private readonly bool _withRequests;
  private AllianceSearchControl _allianceSearchControl;
  private Scroll _scroll;
  private string _allianceName;
  /// <summary>
  /// Filled only on the withRequests path, by UserRequestsInfoHandler.
  /// </summary>
  private List<AlliancesListControl.RequestData> _requestsList;
  /// <summary>
  /// Alliance id to item, so request updates can toggle each item's send button.
  /// </summary>
  private Dictionary<int, AllianceSearchItemControlContainer> _alliancesBlocks;
  private AllianceLoadMoreControl _loadMore;
  /// <summary>
  /// Rows requested so far, which is also the offset of the next page.
  /// </summary>
  private int _currentStartIndex;
  private int _alliancesCount;
  /// <summary>
  /// Once true, each list reply clears the scroll before adding rows, so search results replace the
  /// list.
  /// </summary>
  private bool _searched;

  public AlliancesListControl(bool withRequests)
    : base("EmptyControlWithBackground")
  {
    this._withRequests = withRequests;
  }

  public override void Clean()
  {
    // Saved under the empty key; the next list reply restores it and then erases it.
    if (this._scroll != null)
      this._scroll.SavePosition(string.Empty);
    // The loaded count is read back by Initialize to reload the same number of rows.
    if (this.Data != null)
      this.Data.Set("allianceSearchCount", (object) this._currentStartIndex);
    CoreBase.Server.Alliance.RequestsInfo -= new ParameterHandler<Data.AllianceRequestEventData>(this.UserRequestsInfoHandler);
    CoreBase.Server.Alliance.AllianceList -= new ParameterHandler<Data.AllianceEventData>(this.AllianceListHandler);
    CoreBase.Server.Alliance.Requests -= new UpdateHandler<Data.AllianceShortRequestEventData>(this.AllianceRequestsHandler);
    if (this._allianceSearchControl != null)
    {
      this._allianceSearchControl.OnClickEvent -= new ParameterHandler<string>(this.AllianceSearchHandler);
      this._allianceSearchControl.OnChangedEvent -= new ParameterHandler<string>(this.AllianceSearchChangedHandler);
      this._allianceSearchControl = (AllianceSearchControl) null;
    }
    base.Clean();
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.IsFlexibleHeight = this.IsFlexibleWidth = true;
    this._allianceName = string.Empty;
    this._searched = false;
    this._alliancesCount = 0;
    this._alliancesBlocks = new Dictionary<int, AllianceSearchItemControlContainer>();
    this.TopBorder();
    this.AddSpacing();
    this.AddSearchControl();
    this._scroll = this.AddChild<Scroll>();
    this._scroll.Sticked = false;
    this._scroll.ItemVisibleChanged += new Parameter2Handler<DynamicControl, bool>(this.ItemVisibleChangedHandler);
    this._scroll.DisableInvisibleItems = true;
    this.AddSpacing();
    if (this._withRequests)
    {
      CoreBase.Server.Alliance.RequestsInfo += new ParameterHandler<Data.AllianceRequestEventData>(this.UserRequestsInfoHandler);
      CoreBase.Server.Alliance.GetUserRequests();
    }
    else
      this.Initialize();
  }

  protected virtual void TopBorder()
  {
  }

  protected virtual void AddSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14), -1);
  }

  private void Initialize()
  {
    CoreBase.Server.Alliance.AllianceList += new ParameterHandler<Data.AllianceEventData>(this.AllianceListHandler);
    this._loadMore = this._scroll.AddChild<AllianceLoadMoreControl>();
    // This waiting placeholder has no Clicked handler and is removed when the reply arrives.
    this._loadMore.IsWaiting = true;
    string allianceName = this.Data.Get<string>("allianceSearchValue");
    if (string.IsNullOrEmpty(allianceName))
    {
      int allianceSearchesCount = this.Data.Get<int>("allianceSearchCount");
      // Zero means nothing was saved, so one page is requested; a saved 60 requests (0, 60) so the
      // restored scroll position has rows under it.
      if (allianceSearchesCount == 0)
        allianceSearchesCount = 20;
      CoreBase.Server.Alliance.AlliancesList(0, allianceSearchesCount, LanguageInitializer.currentLang);
    }
    else
      this.AllianceSearchHandler(allianceName);
  }

  private void AddSearchControl()
  {
    this._allianceSearchControl = IoCSetup.Resolve<AllianceSearchControl>();
    this._allianceSearchControl.OnClickEvent += new ParameterHandler<string>(this.AllianceSearchHandler);
    this._allianceSearchControl.OnChangedEvent += new ParameterHandler<string>(this.AllianceSearchChangedHandler);
    this.AddChild<AllianceSearchControl>(this._allianceSearchControl, -1);
    // Restores only the typed text; rerunning the search happens in Initialize.
    if (!this.Data.Contain("allianceSearchText"))
      return;
    this._allianceSearchControl.AllyName = this.Data.Get<string>("allianceSearchText");
  }

  private void RequestMore()
  {
    if (this._alliancesCount == 0)
      return;
    // With a total of 47 and a start of 40 the count is 7, so (40, 7) is requested and the start
    // becomes 47.
    int count = Mathf.Min(20, this._alliancesCount - this._currentStartIndex);
    CoreBase.Server.Alliance.AlliancesList(this._currentStartIndex, count, LanguageInitializer.currentLang);
    this._currentStartIndex += count;
    // forceCreate keeps a button in place even when the start has reached the total, so it can
    // show waiting until the reply comes.
    this.UpdateLoadMore(true);
    this._loadMore.IsWaiting = true;
  }

  private void UpdateLoadMore(bool forceCreate = false)
  {
    // An existing button is left as it is; a new one is created only while rows remain or when
    // forced, and the button is removed once all rows are loaded.
    if (this._currentStartIndex < this._alliancesCount || forceCreate)
    {
      if (this._loadMore != null)
        return;
      this._loadMore = this._scroll.AddChild<AllianceLoadMoreControl>();
      this._loadMore.Clicked += new EmptyHandler(this.LoadMoreHandler);
    }
    else
    {
      if (this._loadMore == null)
        return;
      this._loadMore.Clean();
      this._loadMore = (AllianceLoadMoreControl) null;
    }
  }

  /// <summary>
  /// On the first reply the start index jumps past the rows received, capped by the total; for example
  /// a total of 7 gives 7.
  /// </summary>
  private void AllianceListHandler(Data.AllianceEventData data)
  {
    this._alliancesCount = data.AlliancesCountInGame;
    if (this._currentStartIndex == 0)
      this._currentStartIndex += Mathf.Min(data.Alliances.Count, this._alliancesCount - this._currentStartIndex);
    // Locked so the removals and adds below lead to one layout update at unlock.
    this.LockUpdate(true);
    if (this._loadMore != null)
    {
      this._loadMore.Clean();
      this._loadMore = (AllianceLoadMoreControl) null;
    }
    if (this._searched)
      this._scroll.CleanChilds();
    data.Alliances.Sort((Comparison<Data.AllianceData>) ((x, y) => y.Power.CompareTo(x.Power)));
    for (int index = 0; index < data.Alliances.Count; ++index)
    {
      Data.AllianceData alliance = data.Alliances[index];
      // An empty _allianceName matches every alliance, since Contains with an empty string is
      // true.
      if (alliance.Name.ToLower().Contains(this._allianceName) || alliance.Tag.ToLower().Contains(this._allianceName))
      {
        bool flag = false;
        if (this._withRequests)
        {
          // The flag is set by the first entry for this alliance whose type is not
          // ALLIANCE_INVITATION_WAS_SENT; invitation entries are skipped, so a later entry for the
          // same id can still set it.
          for (int i = 0; i < this._requestsList.Count; ++i)
          {
            AlliancesListControl.RequestData request = this._requestsList[i];
            if (request.Key == alliance.Id)
            {
              if (request.Type == Braredex.Vikings.Server.API.MessageType.ALLIANCE_INVITATION_WAS_SENT)
                continue;
              flag = true;
              break;
            }
          }
        }
        AllianceSearchItemControlContainer item = IoCSetup.Resolve<AllianceSearchItemControlContainer>(new object[2]
        {
          (object) alliance,
          (object) flag
        });
        // The indexer overwrites any earlier block stored for the same id.
        this._alliancesBlocks[alliance.Id] = item;
        this._scroll.AddChild<AllianceSearchItemControlContainer>(item);
      }
    }
    // When the reply reports a total of 0, the number of rows in the reply is shown instead.
    this._allianceSearchControl.SetFindedAlliances(this._alliancesCount == 0 ? data.Alliances.Count : this._alliancesCount);
    this.UpdateLoadMore();
    if (this._loadMore != null)
      this._loadMore.IsWaiting = false;
    this.LockUpdate(false);
    // Restoring and then erasing applies the saved position once.
    this._scroll.RestorePosition(string.Empty);
    this._scroll.ErasePosition(string.Empty);
  }

  private void UserRequestsInfoHandler(Data.AllianceRequestEventData data)
  {
    // The Requests subscription is made only on the withRequests path; RequestsInfo is then
    // dropped, so this handler runs once.
    CoreBase.Server.Alliance.Requests += new UpdateHandler<Data.AllianceShortRequestEventData>(this.AllianceRequestsHandler);
    CoreBase.Server.Alliance.RequestsInfo -= new ParameterHandler<Data.AllianceRequestEventData>(this.UserRequestsInfoHandler);
    this._requestsList = new List<AlliancesListControl.RequestData>();
    foreach (Data.AllianceRequestData list in data.List)
    {
      // The key comes from the request's alliance, or else from the requesting user's alliance;
      // entries with neither are dropped.
      if (list.Alliance != null)
        this._requestsList.Add(new AlliancesListControl.RequestData()
        {
          Key = list.Alliance.Id,
          Type = list.Type
        });
      else if (list.User != null && list.User.Alliance != null)
        this._requestsList.Add(new AlliancesListControl.RequestData()
        {
          Key = list.User.Alliance.Id,
          Type = list.Type
        });
    }
    this.Initialize();
  }

  private void AllianceSearchHandler(string allianceName)
  {
    this.Data.Set("allianceSearchValue", allianceName);
    this._searched = true;
    // "Abc" becomes "abc" and is sent unless it matches the current search; "ab" clears the list
    // and shows the three-symbol message; an empty string does nothing here, although its value
    // was already stored above.
    if (allianceName.Length > 2)
    {
      if (this._allianceName.Equals(allianceName.ToLower()))
        return;
      this._scroll.ResetPosition(new Vector2());
      this._allianceName = allianceName.ToLower();
      CoreBase.Server.Alliance.SearchAlliances(this._allianceName);
    }
    else
    {
      if (allianceName.Length <= 0)
        return;
      this._allianceName = string.Empty;
      this._scroll.CleanChilds();
      this._allianceSearchControl.SetMessage(Language.Message.YouHaveToEnterAtLeast3Symbols);
    }
  }

  private void AllianceSearchChangedHandler(string allianceName)
  {
    this.Data.Set("allianceSearchText", allianceName);
    // Non-empty edits are only stored; clearing the box resets paging and search state and reloads
    // the first page.
    if (allianceName.Length != 0)
      return;
    this.Data.Remove("allianceSearchValue");
    this._scroll.CleanChilds();
    this._scroll.ResetPosition(new Vector2());
    // Waiting placeholder with no Clicked handler, the same as in Initialize.
    this._loadMore = this._scroll.AddChild<AllianceLoadMoreControl>();
    this._loadMore.IsWaiting = true;
    this.Update();
    this._allianceName = string.Empty;
    this._searched = false;
    this._currentStartIndex = 0;
    this._alliancesCount = 0;
    CoreBase.Server.Alliance.AlliancesList(0, 20, LanguageInitializer.currentLang);
  }

  private void AllianceRequestsHandler(UpdateTypes type, Data.AllianceShortRequestEventData data)
  {
    // Ids with a sent request; a missing key gives an empty list, which unblocks every item.
    List<int> intList = data.Dictionary.ContainsKey(Braredex.Vikings.Server.API.MessageType.ALLIANCE_REQUEST_WAS_SENT) ? data.Dictionary[Braredex.Vikings.Server.API.MessageType.ALLIANCE_REQUEST_WAS_SENT].Alliances : new List<int>();
    foreach (KeyValuePair<int, AllianceSearchItemControlContainer> current in this._alliancesBlocks)
    {
      current.Value.BlockSendRequest(intList.Contains(current.Key));
    }
  }

  private void LoadMoreHandler()
  {
    this.RequestMore();
  }

  private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
  {
    if (!(control is AllianceSearchItemControlContainer))
      return;
    // Items are enabled as they scroll into view and disabled as they leave it.
    if (isVisible)
    {
      ((AllianceSearchItemControlContainer) control).Enable();
    }
    else
    {
      ((AllianceSearchItemControlContainer) control).Disable();
    }
  }

  /// <summary>
  /// One request entry: the alliance id it concerns and its message type.
  /// </summary>
  private struct RequestData
  {
    public int Key;
    public Braredex.Vikings.Server.API.MessageType Type;
  }
}
