// Stand-in for the EZData data-binding library (its NGUI binding side): a context that is a
// component, for a root context set up in a scene.
using EZData;
using UnityEngine;

public class MonoBehaviourContext : MonoBehaviour, IContext
{
}
