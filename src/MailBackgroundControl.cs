/*
 * Flexible mail background whose ContentTransform is the instance's "Container" child, or null
 * before an instance exists.
 */
using UnityEngine;

public class MailBackgroundControl : DynamicControl
{
    public MailBackgroundControl() : base("EnemyPlayerPanel/BackMail")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    public override Transform ContentTransform
    {
        get { return Instance ? Instance.transform.Find("Container") : null; }
    }
}
