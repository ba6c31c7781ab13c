/*
 * Draws geometry built elsewhere. OnFill copies the vertices, UVs and colours held in the public
 * Geometry into the widget's buffers, which are drawn with mTexture and a shader looked up once by
 * name. Disabling the widget empties Geometry until something refills it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILabelBaseInputHelper : UIWidget
{
    private Shader mShader;
    private Texture mTexture;

    public UIGeometry Geometry = new UIGeometry();

    public override Texture mainTexture 
    {
        get { return mTexture; }
        set 
        {
            if (mTexture != value)
            {
                mTexture = value;
                MarkAsChanged();
            }
        }
    }

    public override Shader shader { get {  if (mShader == null) mShader = Shader.Find("Unlit/Transparent Colored"); return mShader; }  }

    protected override void OnDisable() 
    {
        base.OnDisable();

        Geometry.Clear();
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        // The three buffers are appended in step, so their lengths must match.
        if (Geometry.verts.size == 0) return;
        verts.AddRange(Geometry.verts);
        uvs.AddRange(Geometry.uvs);
        cols.AddRange(Geometry.cols);
    }
}
