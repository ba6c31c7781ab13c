/*
 * Directions of a mail, numbered in the order they are declared: Out is 0 and In is 1.
 */
namespace Braredex.Vikings.Server.API
{
    public enum MailDirection
    {
        Out,
        In
    }
}
