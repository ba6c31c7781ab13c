/*
 * Implements an abstract NGUI binding for one research placed in a scroll view, which builds and
 * refreshes its display lazily. Start measures the vertical extent of the research block and its
 * arrows relative to the scroll panel. Each frame, Update shows or hides them according to whether
 * those points are visible, and calls Init the first time either is. Init looks up the research in
 * the game dictionary, creates or reactivates the research block, subscribes to building and
 * research events, and runs UpdateView. UpdateView reads the level, the next-level requirements
 * and the queue record, then calls the display updates and the abstract hooks in a fixed order.
 */
using System.Collections.Generic;
using Data;
using JetBrains.Annotations;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class ResearchContextBinding : NguiCommandBinding
{
  /// <summary>
  /// Resource path of the skin instantiated when this object has no research block child.
  /// </summary>
  protected const string ResearchBlockSkinPath = "GUI/Dynamics/Controls/Research/ResearchSkin";
  public int ResearchId = -1;
  public ResearchType ResearchType = ResearchType._0;
  public UITexture Icon = (UITexture) null;
  public UILabel Title = (UILabel) null;
  public UILabel LevelCaption = (UILabel) null;
  public AnimatedProgressBar Progress = (AnimatedProgressBar) null;
  public GameObject TimerContainer = (GameObject) null;
  public UILabel TimerValue = (UILabel) null;
  public GameObject ClickEffect = (GameObject) null;
  /// <summary>
  /// Texture path currently loaded into Icon; it is compared to skip repeated loads and unloaded
  /// when replaced or on destroy.
  /// </summary>
  protected string _lastIconPath = (string) null;
  private GameObject _waitObject = (GameObject) null;
  private float _lastScrollParameter = float.MinValue;
  private static GameObject _resourceWaitAnimation = (GameObject) null;
  /// <summary>
  /// Set by Init once the game exists; keeps Update from initializing more than once.
  /// </summary>
  private bool _inited = false;
  private UIScrollView _scrollView = (UIScrollView) null;
  /// <summary>
  /// Top and bottom of the research block in the scroll panel's space, computed by
  /// InitScrollableParameters.
  /// </summary>
  protected int _researchBlockTop = 0;
  protected int _researchBlockBottom = 0;
  private int _arrowBlockTop = 0;
  private int _arrowBlockBottom = 0;
  private int _arrowBlockMiddle = 0;
  protected ImageWaitAnimationHelper.AnimationData _waitAnimation = (ImageWaitAnimationHelper.AnimationData) null;
  /// <summary>
  /// Skin prefab loaded once and shared by all bindings.
  /// </summary>
  private static GameObject _researchBlockSkin = (GameObject) null;

  /// <summary>
  /// Level the user has reached in this research; UpdateView treats zero as not researched.
  /// </summary>
  public virtual int ResearchLevel
  {
    get
    {
      return DataHelper.GetUserResearchLevel(this.ResearchType);
    }
  }

  /// <summary>
  /// Name of the child transform that holds the research block for this subclass.
  /// </summary>
  protected abstract string ResearchBlockName { get; }

  public DictionaryInfo.Research DictionaryResearch { [UsedImplicitly] get; private set; }

  public ResearchData RQData { [UsedImplicitly] get; private set; }

  public Transform ResearchBlock { [UsedImplicitly] get; private set; }

  public Transform ArrowBlock { [UsedImplicitly] get; private set; }

  public override void Start()
  {
    base.Start();
    // A binding whose ResearchType is still _0 skips the measurement, so its scroll view stays
    // null and Update never initializes it.
    if (!this.StartCheck())
      return;
    this.InitScrollableParameters();
  }

  protected virtual bool StartCheck()
  {
    return !(ResearchType._0 == this.ResearchType);
  }

  private void InitScrollableParameters()
  {
    // Either lookup may find nothing: a missing block is created later by InitInternal, and a
    // missing arrow group skips the arrow measurements.
    this.ResearchBlock = this.transform.FindChild(this.ResearchBlockName);
    this.ArrowBlock = this.transform.FindChild("Arrows");
    // The subclass hook runs after the lookups and before the measurements.
    this.InitScrollableParametersInternal();
    Transform parent1 = this.transform.parent;
    // Expects the scroll view on the grandparent and a BoxCollider on this object; the parent's
    // local y offsets every computed position.
    Transform parent2 = parent1.parent;
    float y1 = parent1.localPosition.y;
    this._scrollView = parent2.GetComponent<UIScrollView>();
    BoxCollider component = this.GetComponent<BoxCollider>();
    int y2 = (int) component.size.y;
    // Example: local y -100, collider height 80 and parent y 20 give a top of -40 and a bottom of
    // -120; the casts truncate toward zero.
    this._researchBlockTop = (int) (this.transform.localPosition.y + (float) y2 / 2f + y1);
    this._researchBlockBottom = this._researchBlockTop - y2;
    if ((Object) this.ArrowBlock == (Object) null)
      return;
    // The arrow group is activated only for the measurement and hidden again at the end; Update
    // decides its visibility afterward.
    this.ArrowBlock.gameObject.SetActive(true);
    Bounds boxBounds = NGUIMath.CalculateRelativeWidgetBounds(this.ArrowBlock);
    // Example: arrow local y 10 and own local y -100 give -90; bounds of 30 and -50 with parent y
    // 20 give a top of -40, a bottom of -120 and a middle of -80.
    this._arrowBlockTop = (int) ((double) this.ArrowBlock.transform.localPosition.y + (double) this.transform.localPosition.y);
    this._arrowBlockMiddle = this._arrowBlockBottom = this._arrowBlockTop;
    this._arrowBlockTop += (int) ((double) boxBounds.max.y + (double) y1);
    this._arrowBlockBottom += (int) ((double) boxBounds.min.y + (double) y1);
    this._arrowBlockMiddle = (this._arrowBlockTop + this._arrowBlockBottom) / 2;
    this.ArrowBlock.gameObject.SetActive(false);
  }

  protected virtual void InitInternal()
  {
    // With no block child, the skin is instantiated, parented here with a reset local transform,
    // and its widget references are copied into this binding.
    if ((Object) this.ResearchBlock == (Object) null)
    {
      if ((Object) ResearchContextBinding._researchBlockSkin == (Object) null)
        ResearchContextBinding._researchBlockSkin = Resources.Load<GameObject>("GUI/Dynamics/Controls/Research/ResearchSkin");
      this.ResearchBlock = ((GameObject) Object.Instantiate((Object) ResearchContextBinding._researchBlockSkin)).transform;
      this.ResearchBlock.name = this.ResearchBlockName;
      this.ResearchBlock.parent = this.transform;
      this.ResearchBlock.localPosition = Vector3.zero;
      this.ResearchBlock.localRotation = Quaternion.identity;
      this.ResearchBlock.localScale = Vector3.one;
      ResearchContentContainer component = this.ResearchBlock.GetComponent<ResearchContentContainer>();
      this.UpdateProperties(component);
    }
    else
      this.ResearchBlock.gameObject.SetActive(true);
    // The hook runs once the block exists, whichever path supplied it.
    this.OnResearchBlockCreated();
    if ((Object) this.ClickEffect != (Object) null)
      this.ClickEffect.SetActive(false);
    this.UpdateView();
    // These five subscriptions are made once per Init and removed in OnDestroy.
    CoreBase.Game.BuildingManager.Changed += new Parameter3Handler<UpdateTypes, int, List<string>>(this.BuildingChangedHandler);
    CoreBase.Game.BuildingManager.QueueChanged += new Parameter3Handler<UpdateTypes, int, List<string>>(this.BuildingChangedHandler);
    CoreBase.Game.BuildingManager.DestroyChanged += new Parameter3Handler<UpdateTypes, int, List<string>>(this.BuildingChangedHandler);
    CoreBase.Game.ResearchManager.Changed += new Parameter2Handler<UpdateTypes, List<ResearchType>>(this.ResearchChanged);
    CoreBase.Game.ResearchManager.QueueChanged += new Parameter2Handler<UpdateTypes, List<string>>(this.ResearchQueueChanged);
  }

  protected virtual void OnResearchBlockCreated()
  {
  }

  protected virtual DictionaryInfo.Research GetDictionaryResearch()
  {
    return CoreBase.Game.Dictionary.Research[this.ResearchType];
  }

  protected virtual void Init()
  {
    // Without a game, initialization is deferred: _inited stays false, so Update tries again on a
    // later visible frame.
    if ((Object) CoreBase.Game == (Object) null)
      return;
    this._inited = true;
    // The dictionary entry must be set before InitInternal, because UpdateView reads its maximum
    // level.
    this.DictionaryResearch = this.GetDictionaryResearch();
    this.InitInternal();
  }

  protected override void OnDestroy()
  {
    CoreBase.Game.BuildingManager.Changed -= new Parameter3Handler<UpdateTypes, int, List<string>>(this.BuildingChangedHandler);
    CoreBase.Game.BuildingManager.QueueChanged -= new Parameter3Handler<UpdateTypes, int, List<string>>(this.BuildingChangedHandler);
    CoreBase.Game.BuildingManager.DestroyChanged -= new Parameter3Handler<UpdateTypes, int, List<string>>(this.BuildingChangedHandler);
    CoreBase.Game.ResearchManager.Changed -= new Parameter2Handler<UpdateTypes, List<ResearchType>>(this.ResearchChanged);
    CoreBase.Game.ResearchManager.QueueChanged -= new Parameter2Handler<UpdateTypes, List<string>>(this.ResearchQueueChanged);
    ImageWaitAnimationHelper.StopAnimation(this._waitAnimation);
    this._waitAnimation = (ImageWaitAnimationHelper.AnimationData) null;
    // Releases the icon texture loaded by UpdateIcon.
    Bundles.Textures.UnloadAsset(this._lastIconPath, UnloadType.Normal);
    this._lastIconPath = (string) null;
    base.OnDestroy();
  }

  protected virtual void OnClick()
  {
    if (this._command == null)
      return;
    // Invokes the command held by the base binding with this research type.
    this._command.DynamicInvoke((object) this.ResearchType);
  }

  private void OnPress(bool pressed)
  {
    // Shows the click effect while pressed and hides it on release, when the effect exists.
    if (!((Object) this.ClickEffect != (Object) null))
      return;
    if (pressed)
      this.ClickEffect.SetActive(true);
    else
      this.ClickEffect.SetActive(false);
  }

  protected virtual DictionaryInfo.Condition GetUpgradeProblems(DictionaryInfo.Research research)
  {
    // Checks the next level, capped at the maximum: with a max of 5, level 2 checks 3 and level 5
    // checks 5.
    return DataHelper.GetUpgradeProblems(this.ResearchType, this.ResearchLevel >= research.MaxLevel ? research.MaxLevel : this.ResearchLevel + 1, -1);
  }

  protected virtual ResearchData GetResearchQueueData()
  {
    return ResearchManager.FindResearchQueueByType(this.ResearchType);
  }

  protected void UpdateView()
  {
    // Any level above zero counts as researched.
    bool researched = this.ResearchLevel > 0;
    DictionaryInfo.Research dictionaryResearch = this.DictionaryResearch;
    DictionaryInfo.Condition upgradeProblems = this.GetUpgradeProblems(dictionaryResearch);
    // The queue record is stored before the hooks run, so they and Update's timer read the current
    // value.
    this.RQData = this.GetResearchQueueData();
    this.UpdateIcon();
    this.UpdateCaption();
    this.UpdateProgress();
    this.UpdateIsLearned(researched);
    this.UpdateSkinAndArrows(researched, dictionaryResearch);
    this.UpdateLabels(researched);
    this.UpdateLevel();
    this.UpdateCanBeResearched(dictionaryResearch.MaxLevel, upgradeProblems);
  }

  protected virtual void UpdateIcon()
  {
    if ((Object) this.Icon == (Object) null)
      return;
    string researchIcon = DataHelper.GetResearchIcon(this.DictionaryResearch);
    // A path equal to the loaded one is skipped; otherwise a wait animation starts, the old
    // texture is unloaded and the new one is requested.
    if (researchIcon == this._lastIconPath)
      return;
    ImageWaitAnimationHelper.StopAnimation(this._waitAnimation);
    this._waitAnimation = ImageWaitAnimationHelper.StartAnimation(this.Icon, new Vector2());
    Bundles.Textures.UnloadAsset(this._lastIconPath, UnloadType.Normal);
    this._lastIconPath = researchIcon;
    Bundles.Textures.Load(new LoadWaiter<Texture2D>()
    {
      Preload = false,
      sender = ((object) this),
      Callback = ((System.Action<Texture2D>) (tex =>
      {
        // When the texture arrives, the wait animation stops and the texture is assigned to the
        // icon.
        ImageWaitAnimationHelper.StopAnimation(this._waitAnimation);
        this._waitAnimation = (ImageWaitAnimationHelper.AnimationData) null;
        this.Icon.mainTexture = (Texture) tex;
      })),
    }, this._lastIconPath, false, 1);
  }

  protected virtual string GetCaption()
  {
    return (string) Language.Researches.Name[(int) this.ResearchType];
  }

  private void UpdateCaption()
  {
    if (!((Object) this.Title != (Object) null))
      return;
    this.Title.text = this.GetCaption();
  }

  private void UpdateProgress()
  {
    if ((Object) this.Progress == (Object) null)
      return;
    // Progress is the level as a fraction of the maximum, for example 3 of 5 gives 0.6.
    this.Progress.value = (float) ((double) this.ResearchLevel / (double) this.DictionaryResearch.MaxLevel);
  }

  /// <summary>
  /// UpdateView calls these hooks in the order declared here, after the icon, caption and progress
  /// updates.
  /// </summary>
  protected abstract void UpdateIsLearned(bool userHasResearch);

  protected abstract void UpdateSkinAndArrows(bool userHasResearch, DictionaryInfo.Research research);

  protected abstract void UpdateLabels(bool learned);

  protected abstract void UpdateLevel();

  protected abstract void UpdateCanBeResearched(int maxLevel, DictionaryInfo.Condition problems);

  private void Update()
  {
    // While a queue record exists, its remaining time is written to the timer label every frame.
    if (this.RQData != null)
      this.TimerValue.text = Helper.SecondsToString(this.RQData.RemainingTime, " ");
    // Visibility is not checked without a scroll view or panel, or when the panel height is
    // exactly 1984.
    if (!(bool) (Object) this._scrollView || (Object) this._scrollView.panel == (Object) null || (int) this._scrollView.panel.height == 1984)
      return;
    float y = this._scrollView.panel.clipOffset.y;
    this._lastScrollParameter = y;
    // The block counts as visible when its top or bottom point is visible.
    bool flag = this._scrollView.IsPointVisible(this._researchBlockTop) || this._scrollView.IsPointVisible(this._researchBlockBottom);
    if ((bool) (Object) this.ResearchBlock)
      this.ResearchBlock.gameObject.SetActive(flag);
    if ((Object) this.ArrowBlock != (Object) null)
    {
      // Arrows show when the block is visible or any of the three arrow points is, and that
      // combined flag also triggers initialization.
      flag |= this._scrollView.IsPointVisible(this._arrowBlockMiddle) || this._scrollView.IsPointVisible(this._arrowBlockTop) || this._scrollView.IsPointVisible(this._arrowBlockBottom);
      this.ArrowBlock.gameObject.SetActive(flag);
    }
    if (!flag || this._inited)
      return;
    this.Init();
  }

  protected abstract void InitScrollableParametersInternal();

  /// <summary>
  /// Replaces the inspector widget references with those of the instantiated skin; subclasses can
  /// override it to copy more.
  /// </summary>
  protected virtual void UpdateProperties(ResearchContentContainer container)
  {
    this.Icon = container.Icon;
    this.Title = container.Title;
    this.LevelCaption = container.LevelCaption;
    this.Progress = container.Progress;
    this.TimerContainer = container.TimerContainer;
    this.TimerValue = container.TimerValue;
    this.ClickEffect = container.ClickEffect;
  }

  /// <summary>
  /// Each research, research queue or building event reruns the full UpdateView.
  /// </summary>
  private void ResearchChanged(UpdateTypes type, List<ResearchType> list)
  {
    this.UpdateView();
  }

  private void ResearchQueueChanged(UpdateTypes type, List<string> list)
  {
    this.UpdateView();
  }

  private void BuildingChangedHandler(UpdateTypes type, int v2, List<string> list)
  {
    this.UpdateView();
  }
}
