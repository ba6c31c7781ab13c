/*
 * Every frame, including in edit mode, lays out the child widgets in a horizontal row centered on
 * this object. The first pass sums the widths of the children that have a UIWidget. The second
 * pass places them left to right, starting at minus half that sum, and keeps each child's y.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NguiChildCentering : MonoBehaviour
{
    // Update is called once per frame
    private void Update()
    {
        int summarizeContentWidth = 0;

        for (int i = 0, cnt = transform.childCount; i < cnt; ++i)
        {
            Transform childTransform = transform.GetChild(i);
            UIWidget childWidget = childTransform.GetComponent<UIWidget>();

            if (!childWidget)
            {
                continue;
            }

            summarizeContentWidth += childWidget.width;
        }

        // For example, widths 100 and 60 sum to 160, so the first child starts at -80 and the
        // second at 20. Integer division drops half a pixel when the sum is odd.
        int currentWidth = -summarizeContentWidth/2;
        for (int i = 0, cnt = transform.childCount; i < cnt; ++i)
        {
            Transform childTransform = transform.GetChild(i);
            UIWidget childWidget = childTransform.GetComponent<UIWidget>();

            if (!childWidget)
            {
                continue;
            }

            Transform widgetTransform = childWidget.cachedTransform;
            Vector3 currentPosition = widgetTransform.localPosition;

            Vector3 widgetPosition = Helper.GetWidgetPosition(currentWidth, 0, childWidget);
            Vector3 newPosition = new Vector3(widgetPosition.x, currentPosition.y);

            if (currentPosition != newPosition)
            {
                widgetTransform.localPosition = newPosition;
            }

            currentWidth += childWidget.width;
        }
    }
}
