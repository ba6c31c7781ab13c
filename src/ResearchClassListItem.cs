/*
 * Provides a bindable list entry for one research class. It exposes name, description, image,
 * learned-level totals, a can-be-researched flag, a view type and a click-effect flag as EZData
 * properties, each with a plain wrapper property. CreateControls fills the static texts and the
 * image, then computes availability and queue entries and subscribes to research and building
 * events. Research or building changes rerun UpdateView, which sets the availability flag. Queue
 * changes rerun UpdateViewType, which rebuilds the queue entries and picks view type 0 when
 * nothing of the class is queued and 1 otherwise. The queue count is also handed to the size
 * controller.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchClassListItem : DynamicControl
{
  /// <summary>
  /// Number of queue entries added by the latest UpdateViewType; PreferableSize passes it to the
  /// size controller.
  /// </summary>
  protected int _queuesCount;
  /// <summary>
  /// Queue entry controls created by UpdateViewType; each one is cleaned at the start of that
  /// method's next call.
  /// </summary>
  protected List<ResearchQueueItem> _queuesList;
  /// <summary>
  /// Backing EZData properties; the public property accessors below return these same instances, so
  /// bindings and code share one value each.
  /// </summary>
  private readonly Property<string> _privateNameProperty = new Property<string>();
  private readonly Property<string> _privateDescriptionProperty = new Property<string>();
  private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
  private readonly Property<string> _privateLearnedProperty = new Property<string>();
  private readonly Property<string> _privateLearnedNofNProperty = new Property<string>();
  private readonly Property<bool> _privateCanBeResearchedProperty = new Property<bool>();
  private readonly Property<int> _privateViewTypeProperty = new Property<int>();
  private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
  private readonly Property<GameObject> _privateTutorialRectGameObjectProperty = new Property<GameObject>();

  public event ParameterHandler<ResearchClass> Clicked;

  public Property<string> NameProperty
  {
    get
    {
      return this._privateNameProperty;
    }
  }

  public string Name
  {
    get
    {
      return this.NameProperty.GetValue();
    }
    set
    {
      this.NameProperty.SetValue(value);
    }
  }

  public Property<string> DescriptionProperty
  {
    get
    {
      return this._privateDescriptionProperty;
    }
  }

  public string Description
  {
    get
    {
      return this.DescriptionProperty.GetValue();
    }
    set
    {
      this.DescriptionProperty.SetValue(value);
    }
  }

  public Property<Texture2D> ImageProperty
  {
    get
    {
      return this._privateImageProperty;
    }
  }

  public Texture2D Image
  {
    get
    {
      return this.ImageProperty.GetValue();
    }
    set
    {
      this.ImageProperty.SetValue(value);
    }
  }

  public Property<string> LearnedProperty
  {
    get
    {
      return this._privateLearnedProperty;
    }
  }

  public string Learned
  {
    get
    {
      return this.LearnedProperty.GetValue();
    }
    set
    {
      this.LearnedProperty.SetValue(value);
    }
  }

  public Property<string> LearnedNofNProperty
  {
    get
    {
      return this._privateLearnedNofNProperty;
    }
  }

  public string LearnedNofN
  {
    get
    {
      return this.LearnedNofNProperty.GetValue();
    }
    set
    {
      this.LearnedNofNProperty.SetValue(value);
    }
  }

  public Property<bool> CanBeResearchedProperty
  {
    get
    {
      return this._privateCanBeResearchedProperty;
    }
  }

  public bool CanBeResearched
  {
    get
    {
      return this.CanBeResearchedProperty.GetValue();
    }
    set
    {
      this.CanBeResearchedProperty.SetValue(value);
    }
  }

  public Property<int> ViewTypeProperty
  {
    get
    {
      return this._privateViewTypeProperty;
    }
  }

  public int ViewType
  {
    get
    {
      return this.ViewTypeProperty.GetValue();
    }
    set
    {
      this.ViewTypeProperty.SetValue(value);
    }
  }

  public Property<bool> ClickEffectEnableProperty
  {
    get
    {
      return this._privateClickEffectEnableProperty;
    }
  }

  public bool ClickEffectEnable
  {
    get
    {
      return this.ClickEffectEnableProperty.GetValue();
    }
    set
    {
      this.ClickEffectEnableProperty.SetValue(value);
    }
  }

  public Property<GameObject> TutorialRectGameObjectProperty
  {
    get
    {
      return this._privateTutorialRectGameObjectProperty;
    }
  }

  public GameObject TutorialRectGameObject
  {
    get
    {
      return this.TutorialRectGameObjectProperty.GetValue();
    }
    set
    {
      this.TutorialRectGameObjectProperty.SetValue(value);
    }
  }

  /// <summary>
  /// Class this item stands for; the constructor sets it, and it is used as the index into the
  /// language tables and as the key for every research lookup.
  /// </summary>
  public ResearchClass Class { get; private set; }

  public override Transform ContentTransform
  {
    get
    {
      return this.Instance.transform.Find("childs");
    }
  }

  public override Point PreferableSize
  {
    get
    {
      // The queue count must be set before the base size is computed, so the size reflects the
      // current number of queue entries.
      this._preferableSizeController.SetParameter("questCount", (object) this._queuesCount);
      return base.PreferableSize;
    }
  }

  public ResearchClassListItem(ResearchClass researchClass)
    : base("Research/ClassListItem")
  {
    this.Class = researchClass;
  }

  /// <summary>
  /// Raises Clicked with this item's class; with no listener it does nothing.
  /// </summary>
  public void Click()
  {
    if (this.Clicked == null)
      return;
    this.Clicked(this.Class);
  }

  public void PressStart()
  {
    // PressStart and PressEnd switch the click effect flag on and off for the length of a press.
    this.ClickEffectEnable = true;
  }

  public void PressEnd()
  {
    this.ClickEffectEnable = false;
  }

  public override void Clean()
  {
    base.Clean();
    this.Clicked = (ParameterHandler<ResearchClass>) null;
    CoreBase.Game.BuildingManager.Changed -= new Parameter3Handler<UpdateTypes, int, List<string>>(this.BuildingChangedHandler);
    CoreBase.Game.ResearchManager.QueueChanged -= new Parameter2Handler<UpdateTypes, List<string>>(this.QueueChangedHandler);
    CoreBase.Game.ResearchManager.Changed -= new Parameter2Handler<UpdateTypes, List<ResearchType>>(this.ResearchesUpdatedHandler);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // Both language tables are indexed by the numeric value of the class.
    this.Name = (string) Language.Researches_Dialog.ResearchClassName[(int) this.Class];
    this.Description = (string) Language.Researches_Dialog.ResearchClassDescription[(int) this.Class];
    string resourcePath = string.Empty;
    // Picks the image subfolder per class; any class not listed keeps the initial path.
    if (this.Class == ResearchClass._1)
      resourcePath = "ecomomic";
    else if (this.Class == ResearchClass._3)
      resourcePath = "training";
    else if (this.Class == ResearchClass._2)
      resourcePath = "military";
    else if (this.Class == ResearchClass._4)
      resourcePath = "exploration";
    else if (this.Class == ResearchClass._5)
      resourcePath = "monster";
    this.SetImageFromResource(this.ImageProperty, "Research/" + resourcePath, true, false);
    this.ClickEffectEnable = false;
    // The list must exist before UpdateViewType runs, because that method cleans its entries
    // first.
    this._queuesList = new List<ResearchQueueItem>();
    // UpdateView runs here, and UpdateViewType runs it again when nothing of the class is queued.
    this.UpdateView();
    this.UpdateViewType();
    // Clean removes these three subscriptions.
    CoreBase.Game.ResearchManager.Changed += new Parameter2Handler<UpdateTypes, List<ResearchType>>(this.ResearchesUpdatedHandler);
    CoreBase.Game.ResearchManager.QueueChanged += new Parameter2Handler<UpdateTypes, List<string>>(this.QueueChangedHandler);
    CoreBase.Game.BuildingManager.Changed += new Parameter3Handler<UpdateTypes, int, List<string>>(this.BuildingChangedHandler);
  }

  /// <summary>
  /// Virtual so a subclass can supply the researches from elsewhere; the base asks DataHelper for
  /// the class's researches with its flag set to false.
  /// </summary>
  protected virtual List<DictionaryInfo.Research> GetResearchesByClass(ResearchClass researchClass)
  {
    return DataHelper.GetResearchByClass(researchClass, false);
  }

  /// <summary>
  /// Virtual level lookup used by UpdateControls; the base returns the user's level in the given
  /// research.
  /// </summary>
  protected virtual int GetCurrentResearchLevel(DictionaryInfo.Research research)
  {
    return DataHelper.GetUserResearchLevel(research.Type);
  }

  protected override void UpdateControls()
  {
    base.UpdateControls();
    // num1 sums the user's current levels and num2 sums the maximum levels over the class.
    // Example: researches with max levels 5 and 3 at user levels 2 and 0 give num1 2 and num2 8,
    // shown through NOfN with the learned count wrapped in the two bracketed tags.
    int num1 = 0;
    int num2 = 0;
    List<DictionaryInfo.Research> researchesByClass = this.GetResearchesByClass(this.Class);
    // A null list logs an error and leaves the learned texts as they were.
    if (researchesByClass == null)
    {
      CoreBase.LogError("Error: Not found research class!");
    }
    else
    {
      using (List<DictionaryInfo.Research>.Enumerator enumerator = researchesByClass.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          DictionaryInfo.Research current = enumerator.Current;
          num2 += current.MaxLevel;
          num1 += this.GetCurrentResearchLevel(current);
        }
      }
      this.Learned = Language.Researches_Dialog.Learned + " ";
      this.LearnedNofN = string.Format(Language.Researches_Dialog.NOfN, (object) ("[C6C2C2]" + num1 + "[bda371]"), (object) num2);
    }
  }

  protected virtual void UpdateView()
  {
    // Starts false and turns true as soon as one research of the class has a next level with no
    // unmet requirements.
    this.CanBeResearched = false;
    List<DictionaryInfo.Research> researchesByClass = this.GetResearchesByClass(this.Class);
    List<ResearchType> userResearchByClass = DataHelper.GetUserResearchByClass(this.Class);
    for (int index1 = 0; index1 < researchesByClass.Count; ++index1)
    {
      // Position of this research in the user's researches, or -1 when the user does not have it.
      int index2 = -1;
      for (int index3 = 0; index3 < userResearchByClass.Count; ++index3)
      {
        if (userResearchByClass[index3] == researchesByClass[index1].Type)
        {
          index2 = index3;
          break;
        }
      }
      DictionaryInfo.Condition upgradeProblems;
      if (index2 == -1)
      {
        // A research the user does not have is checked for level 1.
        upgradeProblems = DataHelper.GetUpgradeProblems(researchesByClass[index1].Type, 1, -1);
      }
      else
      {
        int userResearchLevel = DataHelper.GetUserResearchLevel(userResearchByClass[index2]);
        // A research already at its maximum level has no next level and is skipped.
        if (userResearchLevel >= CoreBase.Game.Dictionary.Research[userResearchByClass[index2]].MaxLevel)
          continue;
        // Otherwise the next level is checked, for example level 3 for a research at level 2 of 4.
        upgradeProblems = DataHelper.GetUpgradeProblems(researchesByClass[index1].Type, userResearchLevel + 1, -1);
      }
      // A null condition or one with no requirements counts as startable, and the search stops at
      // the first such research.
      if (upgradeProblems == null || upgradeProblems.Requirements.Count == 0)
      {
        this.CanBeResearched = true;
        break;
      }
    }
  }

  protected virtual void UpdateViewType()
  {
    // Cleans the entries created by the previous call before building new ones.
    for (int index = 0; index < this._queuesList.Count; ++index)
      this._queuesList[index].Clean();
    this._queuesCount = 0;
    List<DictionaryInfo.Research> researchesByClass = this.GetResearchesByClass(this.Class);
    foreach (DictionaryInfo.Research research in researchesByClass)
    {
      Data.ResearchData queueByType = ResearchManager.FindResearchQueueByType(research.Type);
      // An entry is added only when the research has a queue record and this control's instance
      // already exists.
      if (queueByType != null && (Object) this.Instance != (Object) null)
      {
        ResearchQueueItem researchQueueItem = this.AddChild<ResearchQueueItem>(new ResearchQueueItem(queueByType), -1);
        this._queuesList.Add(researchQueueItem);
        ++this._queuesCount;
      }
    }
    // View type 0 means nothing of this class is queued and 1 means at least one research is; with
    // nothing queued, availability is recomputed.
    this.ViewType = this._queuesCount == 0 ? 0 : 1;
    if (this._queuesCount == 0)
      this.UpdateView();
    this.Update();
  }

  private void ResearchesUpdatedHandler(UpdateTypes v1, List<ResearchType> v2)
  {
    this.UpdateView();
  }

  /// <summary>
  /// Queue changes rebuild the queue entries, while research and building changes only recompute
  /// availability.
  /// </summary>
  private void QueueChangedHandler(UpdateTypes v1, List<string> v2)
  {
    this.UpdateViewType();
  }

  private void BuildingChangedHandler(UpdateTypes v1, int v2, List<string> v3)
  {
    this.UpdateView();
  }
}
