/*
 * Lines up the widgets in List from left to right with the Spacing gaps between them, and places
 * the row against this object's origin according to Pivot. It runs in the editor as well as in
 * play mode. Start forces one layout, and each Update lays the row out again only when a widget's
 * width differs from the cached one. With IsLimited, the row spans MaxWidth, and the widgets
 * marked in Flexible share the width the others leave.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class WidgetHorizontalLayout : MonoBehaviour 
{
    public enum PivotType
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Centre puts the row's middle on this object's origin, Left starts the row there and Right
    /// ends it there.
    /// </summary>
    public PivotType Pivot = PivotType.Center;

    // ReSharper disable MemberCanBePrivate.Global
    // ReSharper disable UnassignedField.Global
    [SerializeField,HideInInspector]
    public int[] Spacing = null;
    [SerializeField,HideInInspector]
    public bool IsLimited;
    [HideInInspector, SerializeField]
    public int MaxWidth;
    [SerializeField, HideInInspector]
    public bool[] Flexible = null;
    // ReSharper restore UnassignedField.Global
    // ReSharper restore MemberCanBePrivate.Global

    public UIWidget[] List = null;
    /// <summary>
    /// Widths recorded at the last layout, compared each frame to detect a change.
    /// </summary>
    private readonly List<int> _widths = new List<int>();

    #region Monobehaviour
    void Start()
    {
        Reposition(true);
    }

    void Update()
    {
        Reposition();
    }
    #endregion

    public void Reposition(bool force = false)
    {
        //Сразу же проверяем, загружены ли дети и актуальны ли они
        if (List == null || List.Length == 0)
        {
            return;
        }

        // A cache whose size no longer matches List is rebuilt, and a layout is forced.
        if (force || _widths.Count != List.Length)
        {
            force = true;
            _widths.Clear();

            for (int i = 0; i < List.Length; i++)
            {
                if (List[i] == null)
                {
                    // A missing widget stops the whole layout and leaves the current positions as
                    // they are.
                    return;
                }
                _widths.Add(List[i].width);
            }
        }

        bool widthChanged = false;

        for (int i = 0; i < List.Length; i++)
        {
            if (List[i] == null)
            {
                return;
            }

            if (_widths[i] == List[i].width)
            {
                continue;
            }

            widthChanged = true;
            break;
        }

        if (!force && !widthChanged)
        {
            return;
        }

        // Flexible widths apply only when a positive MaxWidth is set and Flexible has one entry
        // per widget; otherwise every widget keeps its own width.
        bool isLimited = IsLimited
            //Если предельный размер не установлен - ограничитель по ширине недоступен
                         && MaxWidth > 0
            //Flexible - пустой или не совпадает по размерам со списком дочерних - нет ни одного flex
                         && Flexible != null
                         && Flexible.Length == List.Length;

        int width = 0; //Ширину считаем, как спэйсинг + сумму ширин дочерних
        int flexible = 0; //Количество flex-потомков

        // Flexible widgets are counted rather than measured, so minWidth ends up as the fixed
        // widths plus all the spacing.
        for(int i = 0; i < List.Length; i++)
        {
            int currentWidth = List[i].width;

            _widths[i] = currentWidth;

            if (isLimited && Flexible[i])
            {
                flexible++;
            }
            else
            {
                width += currentWidth;
            }
        }

        // Every Spacing entry adds to the row width; Spacing[i] is the gap placed after widget i.
        for(int i = 0; i < Spacing.Length; i++)
        {
            width += Spacing[i];
        }

        int minWidth = width;

        if (isLimited)
        {
            width = MaxWidth;

            // Warns when the fixed content and spacing already fill MaxWidth, which leaves each
            // flexible widget a width of zero or less.
            if (width <= minWidth && flexible > 0)
            {
                CoreBase.LogWarning("WidgetHorizontalLayout: problems with flexible widgets");
            }
        }

        // With widths 100 and 50, Spacing {10} and a centre pivot, the width is 160, so the row
        // starts at -80.
        int x = -width/2;

        if (Pivot == PivotType.Left)
        {
            x = 0;
        }
        else if (Pivot == PivotType.Right)
        {
            x = -width;
        }
        
        for(int i = 0; i < List.Length; i++)
        {
            int realWidth = List[i].width;

            if (isLimited && Flexible[i])
            {
                // Each flexible widget gets an equal share, rounded down: MaxWidth 300, minWidth
                // 160 and two flexible widgets give 70 each.
                realWidth = (MaxWidth - minWidth)/flexible;
                List[i].width = realWidth;
            }

            Vector3 pos = List[i].transform.localPosition;

            // Turns the left edge x into the widget's own pivot position. In the example above, a
            // centre-pivot first widget sits at -80 + 50 = -30, and the second at 30 + 25 = 55.
            switch (List[i].pivot)
            {
                case UIWidget.Pivot.Left:
                case UIWidget.Pivot.BottomLeft:
                case UIWidget.Pivot.TopLeft:
                    pos.x = x;
                    break;
                case UIWidget.Pivot.Bottom:
                case UIWidget.Pivot.Center:
                case UIWidget.Pivot.Top:
                    pos.x = x + realWidth/2;
                    break;
                case UIWidget.Pivot.BottomRight:
                case UIWidget.Pivot.TopRight:
                case UIWidget.Pivot.Right:
                    pos.x = x + realWidth;
                    break;
            }

            // Rounded so every widget lands on a whole unit.
            pos.x = Mathf.Round(pos.x);

            List[i].transform.localPosition = pos;

            // Moves past this widget and the gap after it.
            x += realWidth;

            if (i < Spacing.Length)
                x += Spacing[i];
        }
    }
}
