/// <summary>
/// A part of an alliance crest (icon, form or colour) from the dictionary.
/// </summary>
public interface ICrest
{
    int Id { get; }

    string AssetId { get; }
}
