namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// A cell of the world map as the server sends it. Point adds Z, the hash and the comparisons.
    /// The map coordinates are the cell's own: the server and the client number the cells alike.
    /// </summary>
    public class PointBase
    {
        public PointBase(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }

        public int ToMapX { get { return X; } }

        public int ToMapY { get { return Y; } }

        public int FromMapX { get { return X; } }

        public int FromMapY { get { return Y; } }
    }
}
