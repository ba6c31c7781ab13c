using SimpleJson;

/// <summary>
/// One entry of the files list: the url of its bundle, its size in bytes, and whether it must be
/// downloaded before the game starts.
/// </summary>
public class FileDefinition
{
    public readonly string Url;
    public readonly int Size;
    public readonly bool Required;

    public FileDefinition(JSONNode node)
    {
        Url = node["url"];
        Size = node["size"].AsInt;
        Required = node["required"].AsBool;
    }
}
