/// <summary>
/// The kind of on-screen keyboard KeyboardWrapper.Show asks for; the platform's own wrapper
/// passes its number on.
/// </summary>
public enum KeyboardType
{
}
