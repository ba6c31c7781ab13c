/*
 * Holds a material id, its class and a count as read-only values, set once through the
 * constructor.
 */
using Braredex.Vikings.Server.API.Dictionary;


public class MaterialModel
{
    public MaterialModel(int materialId, MaterialClassType material, int count)
    {
        this.MaterialId = materialId;
        this.Material = material;
        this.Count = count;
    }

    public MaterialClassType Material { get; private set; }
    public int MaterialId { get; private set; }
    public int Count { get; private set; }
}
