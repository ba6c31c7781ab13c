/*
 * Base for map objects that react to hover and click.
 */
using UnityEngine;

public abstract class InteractiveMapObject : MonoBehaviour
{
    public abstract void OnHover(bool hover);
    public abstract void OnClick();
}
