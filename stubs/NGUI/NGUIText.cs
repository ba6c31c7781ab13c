// Stand-in for NGUI: NGUIText, the text helper; only the glyph record a symbol holds.
using UnityEngine;

public static class NGUIText
{
	public class GlyphInfo
	{
		public Vector2 v0;
		public Vector2 v1;
		public Vector2 u0;
		public Vector2 u1;
		public float advance;
		public int channel;
	}
}
