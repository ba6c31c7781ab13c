/// <summary>
/// What the parallax layers read of the city view: its camera position and its edges.
/// </summary>
public interface ICityView
{
    UnityEngine.Vector3 CurrentCameraPosition { get; }
    float GetLeftPosition();
    float GetTopPosition();
}
