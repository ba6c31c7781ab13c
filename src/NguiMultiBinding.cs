/*
 * Binding whose referenced paths are the Paths list itself, returned without copying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using EZData;

[System.Serializable]
public class NguiMultiBinding : NguiBaseBinding
{
    public List<string> Paths;

    public override IList<string> ReferencedPaths {
        get
        {
            return Paths;
        }
    }
}
