/*
 * Stretches an arrow between two world points. The object turns so its down axis points from start
 * to end, and the end pieces are placed on the points. The line renderer is centred between the
 * line anchors and scaled in Y to one twentieth of their distance; false is returned when a part
 * is missing or the points coincide.
 */
using UnityEngine;

public class KingdomsCompetitionArrowEffect : MonoBehaviour
{
    
    public Transform begin;
    public Transform lineBegin;
    public Transform end;
    public Transform lineEnd;

    public Renderer lineRenderer;

    public bool SetArrow(Vector3 startPoint, Vector3 endPoint)
    {
        if (begin == null || lineBegin == null || end == null || lineEnd == null || lineRenderer == null || startPoint == endPoint)
            return false;

        var p = (endPoint - startPoint).normalized;
        transform.up = -p;
        begin.transform.position = startPoint;
        end.transform.position = endPoint;
        
        var size = (lineEnd.transform.position - lineBegin.transform.position).magnitude/20;

        lineRenderer.transform.position = (lineEnd.transform.position + lineBegin.transform.position)/2.0f;
        lineRenderer.transform.localScale = new Vector3(lineRenderer.transform.localScale.x, size,
            lineRenderer.transform.localScale.z);

        return true;
    }
}
