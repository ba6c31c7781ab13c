/// <summary>The base heights the mail input field grows from.</summary>
public interface IMailInputFieldControlHelper
{
    int BackgroundBaseHeight();
    int InputFieldBaseHeight();
}
