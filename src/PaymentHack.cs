/*
 * Component that removes itself from its GameObject as soon as it awakes.
 */
using UnityEngine;

public class PaymentHack : MonoBehaviour 
{
    #region Monobehaviour
    void Awake()
    {
        Destroy(this);
    }
    #endregion
}
