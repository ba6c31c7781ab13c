/*
 * Widget that draws its assigned material as a single quad. The UVRect part of the texture is
 * mapped onto the widget's drawing rectangle, using the widget colour at full opacity.
 */
using UnityEngine;

public class UIRenderTexture : UIWidget 
{
    
    #region Overrides of UIWidget
    public Material renderTexture;

    /// <summary>
    /// The texture region in normalized coordinates; the default shows the whole texture.
    /// </summary>
    public Rect UVRect = new Rect(0, 0, 1, 1);

    public override Material material
    {
        get { return renderTexture; }
    }


    protected virtual Vector4 drawingUVs
    {
        get { return new Vector4(UVRect.xMin, UVRect.yMin, UVRect.xMax, UVRect.yMax); }
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        // Nothing is drawn when the material has no main texture.
        Texture tex = mainTexture;
        if (tex == null)
        {
            return;
        }

        Vector4 v = drawingDimensions;
        Vector4 u = drawingUVs;

        // Vertices are added bottom-left, top-left, top-right, bottom-right, and the UVs follow in
        // the same order.
        verts.Add(new Vector3(v.x, v.y));
        verts.Add(new Vector3(v.x, v.w));
        verts.Add(new Vector3(v.z, v.w));
        verts.Add(new Vector3(v.z, v.y));

        uvs.Add(new Vector2(u.x, u.y));
        uvs.Add(new Vector2(u.x, u.w));
        uvs.Add(new Vector2(u.z, u.w));
        uvs.Add(new Vector2(u.z, u.y));
        Color c = color;
        // Alpha is forced to 1, so the widget's alpha does not fade the quad's vertex colours.
        c.a = 1.0f;
        cols.Add(c);
        cols.Add(c);
        cols.Add(c);
        cols.Add(c);
    }

    public override Vector4 drawingDimensions
    {
        get
        {
            var pv = pivotOffset;

            float x0 = -pv.x*mWidth;
            float y0 = -pv.y*mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;

            // The border is zero, so w and h are 0 and each edge is a plain lerp between the
            // rectangle's sides. A 100-wide centre-pivot widget spans -50 to 50, and an
            // mDrawRegion.z of 0.5 moves the right edge to 0.
            Vector4 b = Vector4.zero;

            float w = b.x + b.z;
            float h = b.y + b.w;

            float cx0 = Mathf.Lerp(x0, x1 - w, mDrawRegion.x);
            float cy0 = Mathf.Lerp(y0, y1 - h, mDrawRegion.y);
            float cx1 = Mathf.Lerp(x0 + w, x1, mDrawRegion.z);
            float cy1 = Mathf.Lerp(y0 + h, y1, mDrawRegion.w);

            return new Vector4(cx0, cy0, cx1, cy1);
        }
    }
    #endregion
}
