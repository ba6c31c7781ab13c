/*
 * Derives from UIInputBase with an empty body, changing no behavior.
 */
using UnityEngine;

public class UIInputEx : UIInputBase
{
}
