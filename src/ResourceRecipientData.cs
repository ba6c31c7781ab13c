using Data;

/// <summary>
/// Someone resources can be sent to, shown by AllianceMemberBlock: built from an alliance member,
/// whose user's name, photo and location it reads. Not initialized while the member's user or
/// location is still unknown.
/// </summary>
public class ResourceRecipientData
{
    public ResourceRecipientData(AllianceMemberData member)
    {
        UserData user = member != null ? member.User : null;
        if (user == null || user.Location == null)
        {
            return;
        }
        Name = user.Name;
        AvatarUrl = user.Photo;
        Point = user.Location.Point;
        AllianceMember = true;
        Initialized = true;
    }

    public bool Initialized { get; private set; }

    public bool AllianceMember { get; private set; }

    public string Name { get; private set; }

    public string AvatarUrl { get; private set; }

    public Point Point { get; private set; }
}
