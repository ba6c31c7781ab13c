/*
 * A 2D map point with an extra Z coordinate. Its hash is cached and recomputed lazily after any
 * coordinate changes through this class's setters. Both == and Equals compare X, Y and Z, and
 * Equals rejects early when the hashes differ.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;

public class Point : PointBase
{
    protected int _hash;
    bool _recalcHash;

    public Point() : base(0, 0)
    {
        _recalcHash = true;
    }
    public Point(int x, int y, int z = 0)
        : base(x, y)
    {
        _z = z;
        _recalcHash = true;
    }
    public Point(Point p) : base(p.X, p.Y)
    {
        _z = p._z;
        _recalcHash = true;
    }

    public override int GetHashCode()
    {
        if (_recalcHash)
        {
            _recalcHash = false;
            _hash = CalcHash();
        }
        return _hash;
    }

    private int CalcHash()
    {
        var result = this.X;
        // Shifts bind tighter than XOR, so X=1, Y=2, Z=3 gives 1024^2=1026, then 1026<<10 ^ 3 =
        // 1050627; on overflow the high bits of X are dropped.
        result = result << 10 ^ this.Y;
        result = result << 10 ^ this.Z;
        return result;
    }

    /// <summary>
    /// Indexes 0, 1 and 2 map to X, Y and Z; other indexes read as 0 and writes to them are
    /// ignored.
    /// </summary>
    public int this[int index]
    {
        get
        {
            switch (index)
            {
                case 0:
                    return this.X;
                case 1:
                    return this.Y;
                case 2:
                    return this.Z;
                default:
                    return 0;
            }
        }
        set
        {
            switch (index)
            {
                case 0:
                    this.X = value;
                    break;
                case 1:
                    this.Y = value;
                    break;
                case 2:
                    this.Z = value;
                    break;
            }
        }
    }

    /// <summary>
    /// These hide PointBase's members, so writes made through a PointBase-typed reference do not
    /// set the recompute flag.
    /// </summary>
    public new int X
    {
        get
        {
            return base.X;
        }
        set
        {
            base.X = value;
            _recalcHash = true;
        }
    }

    public new int Y
    {
        get
        {
            return base.Y;
        }
        set
        {
            base.Y = value;
            _recalcHash = true;
        }
    }

    public int Z
    {
        get { return _z; }
        set
        {
            _z = value;
            _recalcHash = true;
        }
    }
    private int _z;

    public override bool Equals(object obj)
    {
        var p = obj as Point;
        // The cached hash is only a quick reject; coordinates are still compared when the hashes
        // match.
        if (p == null || GetHashCode() != p.GetHashCode())
            return false;
        return X == p.X && Y == p.Y && _z == p._z;
    }

    public override string ToString()
    {
        return string.Format("Point: x={0}, y={1}, z={2}", this.X, this.Y, this._z);
    }

    public float DistanceTo(Point p)
    {
        return Mathf.Sqrt(SqrDistanceTo(p));
    }

    /// <summary>
    /// Uses only X and Y; Z does not count toward distance.
    /// </summary>
    public float SqrDistanceTo(Point p)
    {
        return Mathf.Pow(this.X - p.X, 2) + Mathf.Pow(this.Y - p.Y, 2);
    }

    public Vector2 Vector2()
    {
        return new Vector2(X, Y);
    }

    public Vector3 Vector3()
    {
        return new UnityEngine.Vector3(X, Y, _z);
    }

    /// <summary>
    /// Z is carried over unchanged, and only X and Y are converted by the base class.
    /// </summary>
    public Point ToMapCoordinate()
    {
        return new Point(base.ToMapX, base.ToMapY, _z);
    }

    public Point FromMapCoordinate()
    {

        return new Point(base.FromMapX, base.FromMapY, _z);
    }

    public static bool operator ==(Point p1, Point p2)
    {
        // ReferenceEquals avoids recursing into this operator when checking for null.
        bool p1Null = Object.ReferenceEquals(p1, null);
        bool p2Null = Object.ReferenceEquals(p2, null);

        if (p1Null && p2Null)
            return true;
        if (p1Null || p2Null)
            return false;

        if (p1.X != p2.X)
            return false;
        if (p1.Y != p2.Y)
            return false;
        return p1.Z == p2.Z;
    }

    public static bool operator !=(Point p1, Point p2)
    {
        return !(p1 == p2);
    }
}
