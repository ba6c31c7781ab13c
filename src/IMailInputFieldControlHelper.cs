/// <summary>
/// A skin's base heights of MailInputFieldControl; src/ holds no implementation, so IoCSetup gives
/// null and the control keeps its own heights.
/// </summary>
public interface IMailInputFieldControlHelper
{
    int BackgroundBaseHeight();
    int InputFieldBaseHeight();
}
