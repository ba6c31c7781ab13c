/*
 * Text block that shows a given string through the "Social/TextBlock1" template.
 */
namespace Social
{
    public class TextBlock1 : TextBlock
    {
        public TextBlock1(string text) : base (text, 0, "Social/TextBlock1")
        {
        }
    }
}
