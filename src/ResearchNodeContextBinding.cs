/// <summary>
/// A research tree's node (ResearchContextBinding's one kind in the trees): its research block, a
/// plain skin whose one changing part is the level caption.
/// </summary>
public class ResearchNodeContextBinding : ResearchContextBinding
{
  protected override string ResearchBlockName
  {
    get { return "ResearchBlock"; }
  }

  protected override void UpdateIsLearned(bool userHasResearch)
  {
  }

  protected override void UpdateSkinAndArrows(bool userHasResearch, DictionaryInfo.Research research)
  {
  }

  protected override void UpdateLabels(bool learned)
  {
  }

  protected override void UpdateLevel()
  {
    if (this.LevelCaption != null)
      this.LevelCaption.text = this.ResearchLevel + "/" + this.DictionaryResearch.MaxLevel;
  }

  protected override void UpdateCanBeResearched(int maxLevel, DictionaryInfo.Condition problems)
  {
  }

  protected override void InitScrollableParametersInternal()
  {
  }
}
