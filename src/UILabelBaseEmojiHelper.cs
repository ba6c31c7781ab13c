using UnityEngine;

/// <summary>
/// Override of UILabel.Fill, so LabelBase can fill UILabel and UILabelEx vertices and uvs with emoji
/// </summary>
/// <remarks>
/// It's hackish solution because LabelBase will stop being a MonoBehaviour and so less configurable.
/// Also I don't like the idea of giving LabelBase access to Visibility.minImageSize.
/// I decided to keep the old algorithm for emoji, so LabelBase won't know about emoji.
/// So LabelBase becomes independent from Emoji and Sprites
/// </remarks>
public class UILabelBaseEmojiHelper : UIWidget
{
	/// <summary>
	/// When null, material returns null and no emoji material is used.
	/// </summary>
	public EmojiConfig EmojiSet;
	public UIGeometry Geometry = new UIGeometry();

	public override Material material
	{
		get
		{
			return EmojiSet != null ? EmojiSet.material : null;
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Cleared on disable so stale emoji quads are not drawn after re-enabling.
		Geometry.Clear();
	}

	/// <summary>
	/// Copies prebuilt geometry; verts, uvs and cols must stay equal in length.
	/// </summary>
	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
        // Empty geometry adds nothing, leaving the buffers untouched.
        if (Geometry.verts.size == 0) return;
        verts.AddRange(Geometry.verts);
        uvs.AddRange(Geometry.uvs);
        cols.AddRange(Geometry.cols);
    }
}
