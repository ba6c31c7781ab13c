/*
 * A component that holds a reference to an emoji configuration asset.
 */
using UnityEngine;

public class EmojiFont : MonoBehaviour
{
    public EmojiConfig config;
}
