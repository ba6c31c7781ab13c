/*
 * A TextBlock with a fixed simple-text prefab and padding 20 by default.
 */
using UnityEngine;

public class SimpleTextBlock : TextBlock
{
    public SimpleTextBlock(string text, int padding = 20) : base(text, padding, "Common/SimpleTextBlock")
    {
    }
}
