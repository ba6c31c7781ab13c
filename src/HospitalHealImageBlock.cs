/*
 * Panel block that loads the hospital heal image prefab by its path.
 */
using UnityEngine;

using Braredex.Vikings.Server.API;

class HospitalHealImageBlock : DynamicControl
{
    public HospitalHealImageBlock()
        : base("BuildingsPanel/Hospital/HospitalHealImageBlock")
    {

    }
}
