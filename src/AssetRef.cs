/// <summary>
/// An asset an AssetsLoader holds: its bundle path and version, the asset, how many users hold it,
/// and, once the last one released it, the time after which it is freed.
/// </summary>
public class AssetRef<T>
{
    public readonly string Path;
    public readonly int Version;
    public T Asset;
    public int Counter;
    public float UnloadTimout;

    public AssetRef(string path, int version)
    {
        Path = path;
        Version = version;
    }
}
