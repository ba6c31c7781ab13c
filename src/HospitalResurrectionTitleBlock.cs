/*
 * Hospital block with no code of its own beyond handing its prefab path to the DynamicControl
 * base.
 */
using UnityEngine;

using Braredex.Vikings.Server.API.Dictionary;

public class HospitalResurrectionTitleBlock : DynamicControl
{
    public HospitalResurrectionTitleBlock()
        : base("BuildingsPanel/Hospital/HospitalResurrectionTitleBlock")
    {
    }
}
