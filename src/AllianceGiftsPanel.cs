/*
 * Caption panel that lists the current user's alliance gifts. CreateControls adds a background and
 * calls UpdateGifts, which rebuilds the background's children. The result is either a scroll that
 * AddGifts fills with one AllianceGiftsContainer per gift, or a message block when there are none.
 * The _gifts map keys each row control by gift Id.
 */
using EZData;
using System.Collections.Generic;
using UnityEngine;

public class AllianceGiftsPanel : CaptionPanel
{
  private BackgroundControl _background;
  private Scroll _scroll;
  private DynamicControl _messageBlock;
  private Dictionary<int, DynamicControl> _gifts;

  protected override void CreateControls()
  {
    base.CreateControls();
    this.IsFlexibleHeight = this.IsFlexibleWidth = true;
    this.Caption = "@Подарки@";
    this._background = this.AddChild<BackgroundControl>();
    // UpdateGifts clears the background's children straight away, so this 26 spacer is replaced by
    // its 16 spacers.
    this._background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(26));
    this.UpdateGifts();
  }

  private void UpdateGifts()
  {
    if (this._background != null)
    {
      this._background.CleanChilds();
      this._background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }
    if (CoreBase.Game.User.AllianceGifts.Count > 0)
    {
      if (this._scroll != null)
        this._scroll.CleanChilds();
      if (this._background != null)
        this._scroll = this._background.AddChild<Scroll>();
      // When switching out of the empty state, this drops the message block and resets the scroll
      // position to the origin.
      if (this._messageBlock != null)
      {
        this._messageBlock.Clean();
        this._messageBlock = (DynamicControl) null;
        if (this._scroll != null)
          this._scroll.ResetPosition(new Vector2());
      }
      if (this._scroll != null)
        this._scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6));
      this.AddGifts();
    }
    else
    {
      if (this._gifts != null)
        this._gifts.Clear();
      // If a message block already exists, the method returns here and skips the scroll update,
      // the trailing spacer and the Update call below.
      if (this._messageBlock != null)
        return;
      if (this._background != null)
        this._messageBlock = this._background.AddChild<MessageBlock>(new MessageBlock("@Нет подарков@"));
      this._messageBlock.IsFlexibleHeight = true;
    }
    if (this._scroll != null)
      this._scroll.Update();
    if (this._background != null)
      this._background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    this.Update();
  }

  private void AddGifts()
  {
    if (this._gifts != null)
      this._gifts.Clear();
    this._gifts = new Dictionary<int, DynamicControl>();
    // Keys come from each gift's own Id, not from the source dictionary's key, and Dictionary.Add
    // throws if two gifts share an Id; _scroll must already be set.
    foreach (KeyValuePair<int, AllianceGiftData> allianceGift in CoreBase.Game.User.AllianceGifts)
      this._gifts.Add(allianceGift.Value.Id, (DynamicControl) this._scroll.AddChild<AllianceGiftsContainer>(new AllianceGiftsContainer(allianceGift.Value)));
  }
}
