/*
 * Shows a paged list of alliance requests of one MessageType. Request data arrives through three
 * server alliance events: RequestsInfo appends new items through AddRequests, and RequestsRemove
 * and RequestsByRemove both go to RemoveRequests. _requestDatas holds every known request, and
 * _requestControls holds controls for a leading run of it. LoadMoreClickedHandler builds those
 * controls 20 at a time, behind a load-more item at the end of the scroll. When no requests
 * remain, the scroll is torn down and replaced by a message, and LoadMoreClickedHandler rebuilds
 * it if data comes back.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceRequestsPanelContent : AllianceChangeInfoControl
{
  private const int PageSize = 20;
  /// <summary>
  /// Only requests whose Type equals this value are kept; the rest of each event's list is dropped.
  /// </summary>
  private readonly MessageType _requestType;
  private Scroll _scroll;
  /// <summary>
  /// Either the waiting indicator added at creation, which has no click handler, or a clickable
  /// load-more item at the end of the scroll; null when neither is shown.
  /// </summary>
  private MailLoadMore _isLoading;
  /// <summary>
  /// Keyed by request Key. Its controls match the first Count entries of _requestDatas, which is
  /// how LoadMoreClickedHandler picks the next item by index.
  /// </summary>
  private Dictionary<string, AllianceRequestsControl> _requestControls;
  private List<AllianceRequestData> _requestDatas;

  /// <summary>
  /// Given the number of known requests when the panel is cleaned.
  /// </summary>
  public ParameterHandler<int> UpdateCounters;

  public AllianceRequestsPanelContent(MessageType requestType) : base("EmptyControlWithBackground")
  {
    this._requestType = requestType;
  }

  protected Scroll Scroll
  {
    get
    {
      return this._scroll;
    }
  }

  public override void Clean()
  {
    base.Clean();
    // Reports the count before the handlers are detached; it is read from _requestDatas, which
    // CreateControls creates.
    if (this.UpdateCounters != null)
      this.UpdateCounters(this._requestDatas.Count);
    CoreBase.Server.Alliance.RequestsInfo -= new ParameterHandler<AllianceRequestEventData>(this.RequestsInfoHandler);
    CoreBase.Server.Alliance.RequestsRemove -= new ParameterHandler<AllianceRequestEventData>(this.RequestsRemoveHandler);
    CoreBase.Server.Alliance.RequestsByRemove -= new ParameterHandler<AllianceRequestEventData>(this.RequestsByRemoveHandler);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.IsFlexibleWidth = this.IsFlexibleHeight = true;
    this.CreateScroll();
    // A waiting indicator is shown until the first RequestsInfo event arrives;
    // LoadMoreClickedHandler or AddMessage removes it.
    this._isLoading = this._scroll.AddChild<MailLoadMore>();
    this._isLoading.LoadingText = Language.Mail_Dialog.LoadingMessages;
    this._isLoading.IsWaiting = true;
    this._requestControls = new Dictionary<string, AllianceRequestsControl>();
    this._requestDatas = new List<AllianceRequestData>();
    CoreBase.Server.Alliance.RequestsInfo += new ParameterHandler<AllianceRequestEventData>(this.RequestsInfoHandler);
    CoreBase.Server.Alliance.RequestsRemove += new ParameterHandler<AllianceRequestEventData>(this.RequestsRemoveHandler);
    CoreBase.Server.Alliance.RequestsByRemove += new ParameterHandler<AllianceRequestEventData>(this.RequestsByRemoveHandler);
    // The handlers are attached before the request, so a reply is handled even if it is raised
    // right away.
    CoreBase.Server.Alliance.GetAllianceRequests();
  }

  protected virtual void AddTopScrollSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14), -1);
  }

  protected virtual void AddBottomScrollSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14), -1);
  }

  protected virtual void AddScrollItemsSpacing()
  {
  }

  private void AddRequests(AllianceRequestEventData allianceRequestData)
  {
    // Collects only new requests of this panel's type; Keys already in _requestDatas are skipped,
    // so a repeated event adds nothing.
    List<AllianceRequestData> requestData = new List<AllianceRequestData>();
    foreach (AllianceRequestData allianceRequestData1 in allianceRequestData.List)
    {
      if (allianceRequestData1.Type == this._requestType)
      {
        bool flag = false;
        foreach (AllianceRequestData allianceRequestData2 in this._requestDatas)
        {
          if (!(allianceRequestData1.Key != allianceRequestData2.Key))
          {
            flag = true;
            break;
          }
        }
        if (!flag)
          requestData.Add(allianceRequestData1);
      }
    }
    // Newest first by Date, but only within this batch; the batch is appended after older entries,
    // not merged into them.
    requestData.Sort((Comparison<AllianceRequestData>) ((x, y) => y.Date.CompareTo(x.Date)));
    this._requestDatas.AddRange((IEnumerable<AllianceRequestData>) requestData);
    // Example: a first event with 35 requests finds no controls, so LoadMoreClickedHandler builds
    // 20 and adds a load-more item for the other 15. A later event adding 5 gives 40 known with 20
    // shown, so the third branch only makes sure the load-more item exists. With 20 or fewer
    // known, new items are built straight away, and with none the empty message is shown.
    if (this._requestDatas.Count == 0)
    {
      this.LockUpdate(true);
      this.AddMessage();
      this.LockUpdate(false);
    }
    else if (this._requestControls.Count == 0 || this._requestDatas.Count <= 20)
      this.LoadMoreClickedHandler();
    else
    {
      this.LockUpdate(true);
      this.CheckNoMore();
      this.LockUpdate(false);
    }
  }

  private void CreateScroll()
  {
    // The scroll object is reused across rebuilds until AddMessage drops it.
    if (this._scroll == null)
      this._scroll = new Scroll();
    this.AddTopScrollSpacing();
    this.AddChild<Scroll>(this._scroll, -1);
    this.AddBottomScrollSpacing();
    // Controls out of view are switched off, and ItemVisibleChangedHandler forwards each change to
    // the request control's content.
    this._scroll.DisableInvisibleItems = true;
    this._scroll.ItemVisibleChanged += new Parameter2Handler<DynamicControl, bool>(this.ItemVisibleChangedHandler);
  }

  private void CheckNoMore()
  {
    // Adds a clickable load-more item only if some requests still lack controls and no loading
    // item is present.
    if (this._requestControls.Count >= this._requestDatas.Count || this._isLoading != null)
      return;
    this._isLoading = this._scroll.AddChild<MailLoadMore>();
    this._isLoading.Clicked += new EmptyHandler(this.LoadMoreClickedHandler);
    this._isLoading.IsWaiting = false;
  }

  private void RemoveLoading()
  {
    if (this._isLoading == null)
      return;
    this._isLoading.Clean();
    this._isLoading.Clicked -= new EmptyHandler(this.LoadMoreClickedHandler);
    this._isLoading = (MailLoadMore) null;
  }

  private void LoadMoreClickedHandler()
  {
    // After AddMessage the scroll is gone, so the message is cleared and a fresh scroll is built
    // before items are added.
    if (this._scroll == null)
    {
      this.CleanChilds();
      this.CreateScroll();
    }
    // Remembered so the view stays where it was after the children change.
    int scrollAbsolutePosition = this._scroll.ScrollAbsolutePosition;
    this.LockUpdate(true);
    this.RemoveLoading();
    // Builds at most 20 controls, taking the next data at index _requestControls.Count; for
    // example, with 20 shown and 35 known it builds items 20 to 34.
    for (int index = 0; index < 20 && this._requestControls.Count < this._requestDatas.Count; ++index)
    {
      AllianceRequestData data = this._requestDatas[this._requestControls.Count];
      AllianceRequestsControl requestsControl = IoCSetup.Resolve<AllianceRequestsControl>((object) data);
      this._requestControls.Add(data.Key, requestsControl);
      this._scroll.AddChild<AllianceRequestsControl>(requestsControl, -1);
      this.AddScrollItemsSpacing();
    }
    this.CheckNoMore();
    this.LockUpdate(false);
    this._scroll.ScrollToPosition(scrollAbsolutePosition);
  }

  private void RemoveRequests(AllianceRequestEventData data)
  {
    // Removals that arrive before CreateControls has run are ignored.
    if (this._requestControls == null)
      return;
    for (int index = 0; index < data.List.Count; ++index)
    {
      AllianceRequestData allianceRequestData = data.List[index];
      // Removing both the control and its data keeps the controls matching a leading run of
      // _requestDatas.
      if (this._requestControls.ContainsKey(allianceRequestData.Key))
      {
        this._requestControls[allianceRequestData.Key].Clean();
        this._requestControls.Remove(allianceRequestData.Key);
      }
      foreach (AllianceRequestData allianceRequestData1 in this._requestDatas)
      {
        if (allianceRequestData1.Key == allianceRequestData.Key)
        {
          // Breaks right after removing, because a List cannot be enumerated further once it has
          // changed.
          this._requestDatas.Remove(allianceRequestData1);
          break;
        }
      }
    }
    // Once every shown control is gone, a clickable load-more item means more requests are
    // waiting, so the next page is shown; with no item, or only the waiting indicator, the empty
    // message replaces the list.
    if (this._scroll != null && this._requestControls.Count == 0)
    {
      if (this._isLoading != null && !this._isLoading.IsWaiting)
        this.LoadMoreClickedHandler();
      else
        this.AddMessage();
    }
    this.Parent.Update();
  }

  private void AddMessage()
  {
    // Detached before the scroll is dropped, so the old scroll no longer calls back into this
    // panel.
    if (this._scroll != null)
      this._scroll.ItemVisibleChanged -= new Parameter2Handler<DynamicControl, bool>(this.ItemVisibleChangedHandler);
    this.RemoveLoading();
    this.CleanChilds();
    // A null scroll marks the empty state that LoadMoreClickedHandler and RemoveRequests check.
    this._scroll = (Scroll) null;
    this.AddChild<MessageBlock>(new MessageBlock(Language.Alliance_PlayerIn_Dialog.NoApplications), -1).IsFlexibleHeight = true;
  }

  private void RequestsInfoHandler(AllianceRequestEventData allianceRequestData)
  {
    CoreBase.Log("Add requests INFO HANDLER");
    this.AddRequests(allianceRequestData);
  }

  private void RequestsRemoveHandler(AllianceRequestEventData data)
  {
    CoreBase.Log("REMOVE REQUEST");
    this.RemoveRequests(data);
  }

  private void RequestsByRemoveHandler(AllianceRequestEventData data)
  {
    CoreBase.Log("REMOVE REQUEST");
    this.RemoveRequests(data);
  }

  private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
  {
    AllianceRequestsControl requestsControl = control as AllianceRequestsControl;
    if (requestsControl == null)
      return;
    requestsControl.SetContentVisible(visible);
  }
}
