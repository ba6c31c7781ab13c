/*
 * Runs one uniformly chosen entry of the inherited States list and keeps busy set until that state
 * finishes. A null pick reports completion immediately with the same walker.
 */
using System;
using UnityEngine;

namespace City.Walkers
{
    public class RandomState : SequenceState
    {
        protected override void ExecuteInternal(Walker walker, Action<Walker> finishAction)
        {
            busy = true;

            var state = States[UnityEngine.Random.Range(0, States.Count)];
            if (state == null)
            {
                busy = false;
                FireFinish(walker, finishAction);
                return;
            }

            state.Execute(walker, (w) => 
            {
                busy = false;
                FireFinish(w, finishAction);
            });
        }
    }
}
