/*
 * Removes the walker's GameObject and reports completion with a null walker, which AddWalker
 * ignores.
 */
using System;
using UnityEngine;

namespace City.Walkers
{
    public class DestroyWalkerState : State
    {
        protected override void ExecuteInternal(Walker walker, Action<Walker> finishAction)
        {
            Destroy(walker.gameObject);
            FireFinish(null, finishAction);
        }
    }
}
