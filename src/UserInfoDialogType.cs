/// <summary>
/// What UserInfoDialog shows: a saved contact, or a blocked player.
/// </summary>
public enum UserInfoDialogType
{
    Contact,
    Blacklist
}
