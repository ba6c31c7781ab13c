/// <summary>
/// How AssetsLoader frees an asset whose last user released it: Normal after its timeout, followed
/// by a sweep of unused assets; NormalSkipUnload after its timeout, without the sweep; Immediately at
/// once; OnLastUnload leaves it to the loader.
/// </summary>
public enum UnloadType
{
    Normal,
    NormalSkipUnload,
    Immediately,
    OnLastUnload
}
