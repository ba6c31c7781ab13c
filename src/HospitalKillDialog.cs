/*
 * Dialog frame for the hospital unit removal, built on the shaded empty dialog prefab.
 */
using UnityEngine;

internal class HospitalKillDialog : DynamicDialog
{
    public HospitalKillDialog()
        : base("EmptyDialogWithShading")
    {
    }
}
