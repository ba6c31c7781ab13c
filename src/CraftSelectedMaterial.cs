/*
 * Holds one craft slot's state: the material id, its class, a count, and flags for whether the
 * slot is enabled and its material present.
 */
using Braredex.Vikings.Server.API.Dictionary;
public class CraftSelectedMaterial
{
	public int MaterialId;

	public MaterialClassType ClassType;

	public int Count;

	public bool Enabled;

	public bool Present;

	public CraftSelectedMaterial(int materialId, MaterialClassType classType, int count, bool enabled, bool present)
	{
		MaterialId = materialId;
		ClassType = classType;
		Count = count;
		Enabled = enabled;
		Present = present;
	}
}
