/// <summary>
/// A skin's borders of MailList; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IMailListHelper
{
    void AddTopBorder(DynamicControl layout);
    void AddScrollBorder(DynamicControl layout);
}
