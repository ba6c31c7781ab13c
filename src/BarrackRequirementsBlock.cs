/*
 * Requirement block whose content rows sit under the instance's "Table" child, and which repeats
 * the units refresh on every controls update.
 */
using Server;
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class BarrackRequirementsBlock : RequirementBlock {
    public BarrackRequirementsBlock() :
            base() {
    }

    public override Transform ContentTransform {
        get {
            return Instance.transform.Find("Table");
        }
    }
    protected override void UpdateControls() {
        base.UpdateControls();

        this.UnitsUpdated();
    }

}
