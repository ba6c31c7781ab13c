/*
 * Plain holder pairing a bonus amount with whether it is positive.
 */
using UnityEngine;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
    public class ReportBounsValue
    {
        public bool IsPositive;
        public float Value;
    }
}
