/// <summary>
/// One piece of the city map's background: where it lies on the map (CitySkin's "mts").
/// </summary>
public class CitySkinMaterial
{
    public CitySkinMaterial(int x, int y)
    {
        X = x;
        Y = y;
    }

    public int X { get; private set; }
    public int Y { get; private set; }
}
