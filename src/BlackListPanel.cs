/*
 * Shows the user's blacklist as a searchable list of checkable entries and lets the user unblock a
 * chosen set. CreateControls subscribes FillData to the blacklist manager, so each blacklist
 * change rebuilds the list, and Clean removes that subscription. FillData either shows a single
 * not-found message or builds the search box, scroll and bottom bar through AddControls. The
 * bottom bar's select-all, unblock and cancel events drive TotalSelectionChange, UnblockSelected
 * and CancelEdit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class BlackListPanel : CaptionPanel
{
	private SearchContactControl _searchControl;
	private BlackListBottomControl _bottomControl;
	private DynamicControl _noBlock;
	private Scroll _scroll;
	/// <summary>
	/// True while the bottom bar should be shown. It is set when the checked count reaches one, and
	/// cleared by CancelEdit and by any refill that is not a search.
	/// </summary>
	private bool _editMode;
	private BackgroundControl _back;
	private IBlackListPanelHelper _helper;

	/// <summary>
	/// Passed to the unblock confirmation dialog; subclasses override it to show a close button
	/// there.
	/// </summary>
	protected virtual bool ShowCloseButtonInUnblockDialog {
		get {
			return false;
		}
	}

	protected override void CreateControls() {
		base.CreateControls();
		this._helper = IoCSetup.Resolve<IBlackListPanelHelper>(new object[0]);
		this.Caption = Language.Menu_Dialog.Blacklist;
		this.AddChild(this._back = new BackgroundControl(), -1);
		this.FillData(false);
		// Clean must remove this subscription, because the manager's event keeps a reference to
		// the panel and would keep rebuilding it.
		CoreBase.Game.BlacklistManager.BlacklistChanged += new UpdateHandler<List<int>>(this.FillData);
	}

	private void AddControls() {
		this.RemoveControls();
		this._helper.BackTopSpacing(this._back);
		this._helper.AddTopControl(this._back);
		this._searchControl = new SearchContactControl(true, true, SearchContactControl.SearchType.StartWithIgnoreCase);
		this._searchControl.OnSearch += new EmptyHandler(this.SearchItems);
		this._back.AddChild(this._searchControl, -1);
		this._back.AddChild(this._scroll = new Scroll {
			IsFlexibleHeight = true
		}, -1);
		this._bottomControl = new BlackListBottomControl();
		this._bottomControl.OnChange += new EmptyHandler(this.TotalSelectionChange);
		this._bottomControl.OnUnblock += new EmptyHandler(this.UnblockSelected);
		this._bottomControl.OnCancel += new EmptyHandler(this.CancelEdit);
		this._back.AddChild(this._bottomControl, -1);
		this._helper.BackBottomSpacing(this._back);
	}

	private void RemoveControls() {
		if (this._searchControl != null) {
			this._searchControl.OnSearch -= new EmptyHandler(this.SearchItems);
		}
		if (this._bottomControl != null) {
			this._bottomControl.OnChange -= new EmptyHandler(this.TotalSelectionChange);
			this._bottomControl.OnUnblock -= new EmptyHandler(this.UnblockSelected);
			this._bottomControl.OnCancel -= new EmptyHandler(this.CancelEdit);
		}
		// The fields are nulled after the children are cleared so that later code can test them to
		// tell whether the full layout exists.
		this._back.CleanChilds();
		this._searchControl = null;
		this._scroll = null;
		this._bottomControl = null;
	}

	private void CancelEdit() {
		this._editMode = false;
		this.DeselectAll();
	}

	private void UnblockSelected() {
		PanelManager.OpenAlertDialog(Language.Common.DeblockChosen, Language.Message.YouSureYouWantToDeblockSelectedContacts, new Action(this.UnblockUsersOk), Language.Common.Yes, new Action(PanelManager.Back), Language.Common.Noo, this.ShowCloseButtonInUnblockDialog);
	}

	private void UnblockUsersOk() {
		// Collects the ids of checked items only. With no scroll, for example after a search that
		// matched nothing, an empty list is still sent.
		List<int> list = this._scroll == null ? new List<int>() : Enumerable.ToList<int>(Enumerable.Select<BlackListItemControl, int>(Enumerable.Where<BlackListItemControl>(this._scroll.GetChilds<BlackListItemControl>(), (Func<BlackListItemControl, bool>)((BlackListItemControl child) => {
			return child.IsChecked;
		})), (Func<BlackListItemControl, int>)((BlackListItemControl child) => {
			return child.UserId;
		})));
		CoreBase.Server.BlackList.RemoveBlackusers(list);
		PanelManager.Back();
	}

	private void FillData(UpdateTypes type, List<int> data) {
		// Matches the manager's event signature; the change type and ids are ignored and the whole
		// list is rebuilt without a search.
		this.FillData(false);
	}

	public override void Clean() {
		this.RemoveControls();
		CoreBase.Game.BlacklistManager.BlacklistChanged -= new UpdateHandler<List<int>>(this.FillData);
		base.Clean();
	}

	private void SearchItems() {
		this.DeselectAll();
		this.FillData(true);
	}

	private void TotalSelectionChange() {
		if (this._scroll == null)
			return;
		using (IEnumerator<BlackListItemControl> enumerator = this._scroll.GetChilds<BlackListItemControl>().GetEnumerator()) {
			while (enumerator.MoveNext()) {
				enumerator.Current.IsChecked = this._bottomControl.IsAllChecked;
			}
		}
	}

	private void FillData(bool search) {
		// A search keeps the current edit mode and any other refill leaves it, e.g. search=false
		// with editMode=true gives false.
		this._editMode = search && this._editMode;
		int num = 0;
		// With an empty blacklist the whole layout is replaced by a bare not-found message and
		// nothing else is built.
		if (CoreBase.Game.User.BlacklistUsers.Count == 0) {
			this.RemoveControls();
			this._helper.AddTopControl(this._back);
			NoBlock noBlock = this._back.AddChild(new NoBlock(Language.Blacklist_Dialog.ContactsNotFound), -1);
			noBlock.IsFlexibleHeight = true;
			this._back.Update();
		}
		else {
			// A search reuses the existing layout; a first build or a non-search refill recreates
			// it.
			if (this._bottomControl == null || !search)
				this.AddControls();
			if (this._noBlock != null)
				this._noBlock.Clean();
			this._noBlock = null;
			// The scroll is missing when the previous search matched nothing. It is recreated with
			// the bottom control as its position argument instead of -1.
			if (this._scroll == null) {
				BackgroundControl backgroundControl = this._back;
				BlackListPanel blackListPanel = this;
				Scroll scroll = new Scroll();
				scroll.IsFlexibleHeight = true;
				Scroll local = scroll;
				blackListPanel._scroll = local;
				backgroundControl.AddChild(local, this._bottomControl);
			}
			ICollection<Data.BlacklistUserData> collection = this._searchControl.Apply<Data.BlacklistUserData>(CoreBase.Game.User.BlacklistUsers.Values, search);
			if (collection.Count > 0) {
				this._scroll.CleanChilds();
				this._helper.ScrollTopSpacing(this._scroll);
				using (IEnumerator<Data.BlacklistUserData> enumerator = collection.GetEnumerator()) {
					while (enumerator.MoveNext()) {
						Data.BlacklistUserData current = enumerator.Current;
						BlackListItemControl instance = IoCSetup.Resolve<BlackListItemControl>(new object[] {
							current
						});
						this._scroll.AddChild(instance, -1);
						instance.OnChange += new EmptyHandler(this.OnItemChanged);
						++num;
						this._helper.AddItemSpacing(this._scroll);
					}
				}
			}
			// No match: the scroll is removed and a not-found message takes its place, kept in
			// _noBlock so the next fill removes it.
			if (num == 0) {
				this._back.RemoveChild((DynamicControl)this._scroll);
				this._scroll.Clean();
				this._scroll = null;
				this._noBlock = this._back.AddChild(new NoBlock(Language.Blacklist_Dialog.ContactsNotFound), (DynamicControl)this._bottomControl);
				this._noBlock.IsFlexibleHeight = true;
			}
			else {
				this._scroll.UpdatePosition();
				this._scroll.Update();
			}
			this._back.Update();
			if (this._bottomControl != null) {
				this._bottomControl.TotalCount = num;
				this._bottomControl.Visible = this._editMode;
			}
			this._searchControl.IsVisible = CoreBase.Game.User.BlacklistUsers.Count > 0;
		}
	}

	private void DeselectAll() {
		if (this._bottomControl == null)
			return;
		this._bottomControl.IsAllChecked = false;
		this._bottomControl.Visible = false;
		this._bottomControl.CurrentSelectedCount = 0;
		this.TotalSelectionChange();
	}

	private void OnItemChanged() {
		if (this._bottomControl == null)
			return;
		int num = this.SelectedCount();
		// Only the change into exactly one checked item outside edit mode enters edit mode;
		// unchecking back to zero does not leave it.
		if (!this._editMode && num == 1) {
			this._editMode = true;
			this._bottomControl.Visible = this._editMode;
		}
		this._bottomControl.CurrentSelectedCount = num;
	}

	private int SelectedCount() {
		if (this._scroll == null)
			return 0;
		return Enumerable.Count<BlackListItemControl>(this._scroll.GetChilds<BlackListItemControl>(), (Func<BlackListItemControl, bool>)((BlackListItemControl child) => {
			return child.IsChecked;
		}));
	}
}
