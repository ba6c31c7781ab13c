/// <summary>
/// Shows one report mail inside a scroll, with a prev/next navigation block below it whose clicks
/// are passed on through the base dialog's fire methods. CreateControls builds top spacing, scroll,
/// bottom spacing and then the navigation block, stores the report in Data under "mail", and has
/// PanelManager render the report into the scroll. UpdateNavigation reads _nav, so it has to run
/// after CreateControls.
/// </summary>
public class AllianceBattleMailDetails : MailDialog
{
  private Scroll _scroll;
  private ReportMailNavigationBlock _nav;
  private readonly Data.ReportMailData _report;
  private ReportMailDetailsInformation _detailsInformation;

  public AllianceBattleMailDetails(Data.ReportMailData report, string prefab = "EmptyControlWithBackgroundAndSpace")
    : base(prefab)
  {
    this.IsFlexibleWidth = this.IsFlexibleHeight = true;
    this._report = report;
  }

  public override void UpdateNavigation(Data.MailData prev, Data.MailData next)
  {
    this._nav.IsPrevEnabled = prev != null;
    this._nav.IsNextEnabled = next != null;
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.AddTopSpacing();
    this._scroll = this.AddChild<Scroll>();
    this.AddBottomSpacing();
    this._nav = this.AddChild<ReportMailNavigationBlock>();
    this._nav.RemoveIsDisabled = true;
    this._nav.PrevClicked += new EmptyHandler(this.PrevClickedHandler);
    this._nav.NextClicked += new EmptyHandler(this.NextClickedHandler);
    this.Data.Set("mail", (object) this._report);
    // A null result leaves the details switcher unhooked and _detailsInformation null.
    PanelManager.MailReportResult mailReportResult = PanelManager.ShowMailReport(this._scroll, this._report);
    if (mailReportResult == null)
      return;
    mailReportResult.DetailsSwitcher.StateChanged += new ParameterHandler<bool>(this.DetailsChangedHandler);
    this._detailsInformation = mailReportResult.Details;
  }

  protected virtual void AddTopSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14), -1);
  }

  protected virtual void AddBottomSpacing()
  {
    this.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12), -1);
  }

  private void DetailsChangedHandler(bool visible)
  {
    // The update is locked only when it is not already locked, so the toggle produces one relayout
    // and a lock held by an outer caller stays in place; the visible argument is ignored and the
    // details simply toggle.
    bool updateLocked = this.IsUpdateLocked;
    if (!updateLocked)
      this.LockUpdate(true);
    this._detailsInformation.Toggle();
    if (updateLocked)
      return;
    this.LockUpdate(false);
  }

  private void PrevClickedHandler()
  {
    this.FirePrevClicked();
  }

  private void NextClickedHandler()
  {
    this.FireNextClicked();
  }
}
