using UnityEngine;

/// <summary>
/// One drawn layer of a kingdom map cell (background, foreground or decoration): a quad whose
/// renderer takes the tile's material, sized in cells as the atlas gives it.
/// </summary>
public class KingdomTile : MonoBehaviour
{
    private Renderer _renderer;
    private Vector3 _cellScale;
    private bool _cellScaleKept;

    public void SetMaterial(Material material)
    {
        if (_renderer == null)
        {
            _renderer = GetComponent<Renderer>();
        }
        if (_renderer != null)
        {
            _renderer.sharedMaterial = material;
        }
    }

    /// <summary>
    /// scale is the texture's size in cells; the quad's own scale (one cell) is kept from the first
    /// call, so (2,1) draws the tile two cells wide.
    /// </summary>
    public void SetScale(Vector2 scale)
    {
        if (!_cellScaleKept)
        {
            _cellScale = transform.localScale;
            _cellScaleKept = true;
        }
        transform.localScale = new Vector3(_cellScale.x * scale.x, _cellScale.y * scale.y, _cellScale.z);
    }
}
