using System;

/// <summary>
/// One request for an asset from an AssetsLoader: the loader hands the loaded asset, or null when
/// the load failed, to Callback. Sender names who asked; Preload marks a load made ahead of use.
/// </summary>
public class LoadWaiter<T>
{
    public bool Preload;
    public object sender;
    public Action<T> Callback;

    public void FireCallback(T asset)
    {
        if (Callback != null)
            Callback(asset);
    }
}
