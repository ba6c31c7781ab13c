/*
 * A vertical, centered list box that exposes its scroll offset and can jump to a relative
 * position.
 */
using UnityEngine;

public class Scroll : ListBox
{
    public Scroll(){}
    public Scroll(string prefabName) : base(prefabName){}

    public int AbsoluteYOffset
    {
        get { return ScrollAbsolutePosition; }
    }
    public Vector2 DragAmount
    {
        get { return new Vector2(0f, ScrollRelativePosition); }
    }
    public void ResetPosition(Vector2 targetPos = default(Vector2))
    {
        // targetPos.y is a fraction of the maximum offset: 0.5 with a maximum of 800 scrolls to
        // 400, and the default zero vector scrolls to 0.
        int position = Mathf.RoundToInt(targetPos.y * MaxScrollAbsolutePosition);
        ScrollToPosition(position);
    }
    
    public void UpdatePosition()
    {
    }
    
    


    protected override void CreateControls()
    {
        base.CreateControls();

        ListDirection = UIListBox.ListDirection.TopToBottom;
        Anchor = HorizontalAnchor.Center;
    }
}
