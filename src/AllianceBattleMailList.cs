/*
 * Pages alliance battle-report mail from the server into a scrolling list, ordered newest first.
 * CreateControls shows a waiting placeholder and asks for the mail total. The quantity handler
 * then requests a batch of at most 50 and subscribes to add and remove events. Each add event
 * clears placeholders, builds the scroll on first use, sorts the batch by date descending, and
 * then either prepends it as fresh mail or appends it as an older page, adding a load-more button
 * while mail remains. GetPrev and GetNext walk the scroll's children so a details dialog can step
 * between mails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AllianceBattleMailList : DynamicControl
{
    private const int REQUEST_COUNT = 50;
    protected BackgroundControl _bg;
    private Scroll _scroll;
    private NoBlock _noMail;
    private MailLoadMore _loadMore;
    private MailLoadMore _isLoading;
    /// <summary>
    /// Total reported by the server, lowered by remove events.
    /// </summary>
    private int _mailCount;
    /// <summary>
    /// Counts only mails appended as older pages; prepended fresh mail is not added here.
    /// </summary>
    private int _loadedMail;
    /// <summary>
    /// Date of the newest mail in the first batch, the threshold that decides prepend versus
    /// append.
    /// </summary>
    private DateTime _firstTime;
    public event ParameterHandler<Data.MailData> Clicked;

    public AllianceBattleMailList()
      : base((string) null)
    {
    }

    public override void Clean()
    {
        base.Clean();
        // The quantity handler unsubscribes itself after its first reply, so removing it again
        // here has no effect in that case.
        CoreBase.Server.Alliance.AllianceMailBattleQuantity -= new ParameterHandler<int>(AllianceMailBattleQuantityHandler);
        CoreBase.Server.Alliance.BattleMailAdd -= new ParameterHandler<Data.AllianceBattleMailAddEventData>(BattleMailAddHandler);
        CoreBase.Server.Alliance.BattleMailRemove -= new ParameterHandler<Data.AllianceBattleMailRemoveEventData>(BattleMailRemoveHandler);
        if (this._loadMore == null)
          return;
        this._loadMore.Clicked -= new EmptyHandler(LoadMoreHandler);
        this._loadMore.Clean();
        this._loadMore = (MailLoadMore) null;
    }

    /// <summary>
    /// Remembers the last item seen before the matching Key; non-item children fail the as-cast and
    /// are skipped. With items A, B, C and current B the result is A; with current A, or a Key not
    /// present, the result is null.
    /// </summary>
    public Data.MailData GetPrev(Data.MailData current)
    {
      Data.MailData mailData = (Data.MailData) null;
      for (int index = 0; index < this._scroll.ChildCount; ++index)
      {
        AllianceBattleMailListItem child = this._scroll.GetChild(index) as AllianceBattleMailListItem;
        if (child != null)
        {
          if (child.Mail.Key == current.Key)
            return mailData;
          mailData = child.Mail;
        }
      }
      return (Data.MailData) null;
    }

    /// <summary>
    /// The flag is set on the matching Key and the next item after it is returned; for items A, B,
    /// C and current C the loop ends and null is returned.
    /// </summary>
    public Data.MailData GetNext(Data.MailData current)
    {
      bool flag = false;
      for (int index = 0; index < this._scroll.ChildCount; ++index)
      {
        AllianceBattleMailListItem child = this._scroll.GetChild(index) as AllianceBattleMailListItem;
        if (child != null)
        {
          if (child.Mail.Key != current.Key)
          {
            if (flag)
              return child.Mail;
          }
          else
            flag = true;
        }
      }
      return (Data.MailData) null;
    }

    protected override void CreateControls()
    {
      this.IsFlexibleWidth = this.IsFlexibleHeight = true;
      base.CreateControls();
      this.AddBackground();
      this.AddSpacing();
      // This placeholder stays in the background until the first add event or a zero count removes
      // it.
      this._isLoading = this._bg.AddChild<MailLoadMore>();
      this._isLoading.LoadingText = Language.Mail_Dialog.LoadingMessages;
      this._isLoading.IsWaiting = true;
      this.Update();
      // Subscribing before sending the request makes sure the reply is caught.
      CoreBase.Server.Alliance.AllianceMailBattleQuantity += new ParameterHandler<int>(AllianceMailBattleQuantityHandler);
      CoreBase.Server.Alliance.RequestAllianceMailBattleQuantity();
    }

    protected virtual void AddBackground()
    {
        _bg = this.AddChild<BackgroundControl>(new BackgroundControl(12, null), -1);
    }

    protected virtual void AddSpacing()
    {
      this._bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(16), -1);
    }

    protected virtual void AddBeforeScrollLine()
    {
    }

    protected virtual void AddScrollItemsSpacing(DynamicControl layout, int index)
    {
    }

    protected virtual void RemoveScrollItemsSpacing(DynamicControl layout, int index)
    {
    }

    private void AllianceMailBattleQuantityHandler(int count)
    {
      // One-shot handler: it detaches itself on its first call.
      CoreBase.Server.Alliance.AllianceMailBattleQuantity -= new ParameterHandler<int>(this.AllianceMailBattleQuantityHandler);
      this._mailCount = count;
      if (this._mailCount == 0)
      {
        if (this._isLoading != null)
        {
          this._isLoading.Clean();
          this._isLoading = (MailLoadMore) null;
        }
        this._noMail = this._bg.AddChild<NoBlock>(new NoBlock(Language.Mail_Dialog.NoLetters), -1);
        this._noMail.IsFlexibleHeight = true;
        this.AddSpacing();
        this.Update();
      }
      else
      {
        // The request covers the final positions of the range: a count of 120 reads (70, 50), a
        // count of 30 reads (0, 30).
        if (this._mailCount > 50)
          CoreBase.Server.Alliance.ReadBattleMail(this._mailCount - 50, 50);
        else
          CoreBase.Server.Alliance.ReadBattleMail(0, this._mailCount);
      }
      // Both branches subscribe, so mail added after an empty result still shows up.
      CoreBase.Server.Alliance.BattleMailAdd += new ParameterHandler<Data.AllianceBattleMailAddEventData>(this.BattleMailAddHandler);
      CoreBase.Server.Alliance.BattleMailRemove += new ParameterHandler<Data.AllianceBattleMailRemoveEventData>(this.BattleMailRemoveHandler);
    }

    private void BattleMailAddHandler(Data.AllianceBattleMailAddEventData data)
    {
        if (this._isLoading != null)
        {
            this._isLoading.Clean();
            this._isLoading = null;
        }
        if (this._noMail != null)
        {
            this._noMail.Clean();
            this._noMail = null;
        }
        // On the first batch CleanChilds drops the old background together with its placeholder
        // children, then background, spacing, the subclass hook, the scroll and closing spacing
        // are rebuilt in that order.
        if (this._scroll == null)
        {
            this.CleanChilds();
            this.AddBackground();
            this.AddSpacing();
            this.AddBeforeScrollLine();
            this._scroll = this._bg.AddChild<Scroll>();
            this._scroll.Sticked = false;
            this._scroll.DisableInvisibleItems = true;
            this._scroll.ItemVisibleChanged += new Parameter2Handler<DynamicControl, bool>(this.ItemVisibleChangedHandler);
            this.AddSpacing();
        }
        // The load-more button is removed here and added again below, so it ends up after every
        // mail item.
        if (this._loadMore != null)
        {
            this._loadMore.Clean();
            this._loadMore = null;
        }
        List<Data.ReportMailData> list = new List<Data.ReportMailData>(data.List);
        // Sorts descending by date, so list[0] is the newest mail in the batch.
        list.Sort((Comparison<Data.ReportMailData>)((x, y) => y.Date.CompareTo(x.Date)));
        if (this._loadedMail == 0)
            this._firstTime = list[0].Date;
        // For the first batch list[0].Date equals _firstTime, so it is appended. A later batch
        // with a newer head date is fresh mail: inserting at index 0 from the oldest to the newest
        // leaves the newest on top, and _loadedMail stays unchanged.
        if (list[0].Date > this._firstTime)
        {
            for (int index = list.Count - 1; index >= 0; --index)
                this.AddMailItem(list[index], 0);
        }
        else
        {
            for (int index = 0; index < list.Count; ++index)
                this.AddMailItem(list[index], -1);
            this._loadedMail += list.Count;
        }
        if (this._mailCount > this._loadedMail)
        {
            this._loadMore = this._scroll.AddChild<MailLoadMore>();
            this._loadMore.Clicked += new EmptyHandler(this.LoadMoreHandler);
            this._loadMore.IsWaiting = false;
        }
        this.Update();
    }

    private void BattleMailRemoveHandler(Data.AllianceBattleMailRemoveEventData data)
    {
      // Clamped at zero so the total never goes negative.
      this._mailCount = Mathf.Max(0, this._mailCount - data.List.Count);
      if (this._scroll == null)
        return;
      // The keys are gathered first so each scroll child needs one Contains check.
      List<string> list = new List<string>(data.List.Count);
      for (int index = 0; index < data.List.Count; ++index)
        list.Add(data.List[index].Key);
      for (int index = 0; index < this._scroll.ChildCount; ++index)
      {
        AllianceBattleMailListItem child = this._scroll.GetChild(index) as AllianceBattleMailListItem;
        if (child != null && list.Contains(child.Mail.Key))
        {
          // Removing while iterating forward moves the next child into this index, so the index
          // steps back to check it this pass.
          this.RemoveMailItem(child, index);
          --index;
          // _loadedMail goes down with each removed item but never below zero.
          if (this._loadedMail > 0)
            --this._loadedMail;
        }
      }
    }

    private void RemoveMailItem(AllianceBattleMailListItem item, int index)
    {
      item.MailSelected -= new ParameterHandler<MailListItem>(this.MailSelectedHandler);
      this._scroll.RemoveChild(index);
      // Passes the removed item's former index to the subclass spacing hook.
      this.RemoveScrollItemsSpacing((DynamicControl) this._scroll, index);
    }

    private void AddMailItem(Data.ReportMailData mail, int index = -1)
    {
      AllianceBattleMailListItem allianceBattleMailListItem = IoCSetup.Resolve<AllianceBattleMailListItem>((object) mail);
      allianceBattleMailListItem.MailSelected += new ParameterHandler<MailListItem>(this.MailSelectedHandler);
      this._scroll.AddChild<AllianceBattleMailListItem>(allianceBattleMailListItem, index);
      // Spacing goes one slot after an inserted item, or is appended (-1) when the item was
      // appended.
      this.AddScrollItemsSpacing((DynamicControl) this._scroll, index > -1 ? index + 1 : -1);
    }

    private void MailSelectedHandler(MailListItem data)
    {
      if (data == null || this.Clicked == null)
        return;
      this.Clicked((Data.MailData) data.Mail);
    }

    /// <summary>
    /// Offsets move back toward zero with each page: total 120 and 50 loaded gives (20, 50); after
    /// that, with 100 loaded, it gives (0, 20).
    /// </summary>
    private void LoadMoreHandler()
    {
      if (this._loadedMail >= this._mailCount)
        return;
      if (this._mailCount - this._loadedMail > 50)
        CoreBase.Server.Alliance.ReadBattleMail(this._mailCount - this._loadedMail - 50, 50);
      else
        CoreBase.Server.Alliance.ReadBattleMail(0, this._mailCount - this._loadedMail);
      if (this._loadMore == null)
        return;
      // The button shows waiting until the next add event removes it and, if mail remains, adds a
      // new one.
      this._loadMore.IsWaiting = true;
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
      AllianceBattleMailListItem allianceBattleMailListItem = control as AllianceBattleMailListItem;
      if (allianceBattleMailListItem == null)
        return;
      // Forwards the scroll's visibility changes so items that scroll out of view hide their
      // content.
      allianceBattleMailListItem.SetContentVisible(isVisible);
    }
}
