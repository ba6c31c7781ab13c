/*
 * A social text block that passes its text to the base with 0 and the prefab "Social/TextBlock2".
 */
using System;

using UnityEngine;

namespace Social {
    public class TextBlock2 : TextBlock {
        public TextBlock2(String text) : base(text, 0, "Social/TextBlock2") { }
    }
}
