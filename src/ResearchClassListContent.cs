/*
 * Lists the research classes as clickable items in a scroll area, in a fixed order of five, and
 * re-raises each item's click as its own Clicked event. Subclasses supply the spacing placed above
 * and below the scroll area. The scroll area is refreshed whenever the research manager reports a
 * change, and Clean drops outside listeners as well as the manager subscription.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public abstract class ResearchClassListContent : DynamicControl
{
  private Scroll _scroll;
  public bool IsAllianceResearches;

  public event ParameterHandler<ResearchClass> Clicked;

  protected ResearchClassListContent()
    : base("EmptyControl")
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.IsFlexibleHeight = this.IsFlexibleWidth = true;
    this.TopSpacing();
    this._scroll = this.AddChild<Scroll>();
    // The order of this array, not the enum order, decides the order of the items on screen.
    List<ResearchClass> researchClassList = new List<ResearchClass>((IEnumerable<ResearchClass>) new ResearchClass[5]{ ResearchClass._1, ResearchClass._2, ResearchClass._4, ResearchClass._3, ResearchClass._5 });
    using (List<ResearchClass>.Enumerator enumerator = researchClassList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        ResearchClass current = enumerator.Current;
        ResearchClassListItem classListItem = new ResearchClassListItem(current);
        classListItem.Clicked += new ParameterHandler<ResearchClass>(this.ClickedHandler);
        this._scroll.AddChild<ResearchClassListItem>(classListItem, -1);
      }
    }
    this.BottomSpacing();
    CoreBase.Game.ResearchManager.Changed += new Parameter2Handler<UpdateTypes, List<ResearchType>>(this.ResearchesUpdatedHandler);
  }

  public override void Clean()
  {
    base.Clean();
    // Clearing the event releases outside listeners so they do not stay attached to a cleaned
    // control.
    this.Clicked = (ParameterHandler<ResearchClass>) null;
    CoreBase.Game.ResearchManager.Changed -= new Parameter2Handler<UpdateTypes, List<ResearchType>>(this.ResearchesUpdatedHandler);
  }

  protected abstract void TopSpacing();

  protected abstract void BottomSpacing();

  private void ClickedHandler(ResearchClass researchClass)
  {
    if (this.Clicked == null)
      return;
    this.Clicked(researchClass);
  }

  private void ResearchesUpdatedHandler(UpdateTypes v1, List<ResearchType> v2)
  {
    this._scroll.Update();
  }
}
