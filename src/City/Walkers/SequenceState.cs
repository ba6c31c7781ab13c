/*
 * Runs the States entries one after another on a walker, starting each from the previous one's
 * finish callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace City.Walkers
{
    public class SequenceState : State
    {
        protected bool busy;
        public List<State> States = new List<State>();

        protected override void ExecuteInternal(Walker walker, Action<Walker> finishAction)
        {
            busy = true;
            // Works on a copy, so ExecuteStates can remove entries without altering States.
            ExecuteStates(new List<State>(States), walker, finishAction);
        }

        public override bool IsBusy()
        {
            return busy;
        }

        /// <summary>
        /// Pops the first entry and recurses from its callback with the walker that state handed
        /// back. Null entries are skipped, and an empty list clears busy and finishes.
        /// </summary>
        private void ExecuteStates(List<State> list, Walker walker, Action<Walker> finishAction)
        {
            if (list == null || list.Count == 0)
            {
                busy = false;
                FireFinish(walker, finishAction);
                return;
            }

            State state = list[0];
            list.RemoveAt(0);

            if (state == null)
            {
                ExecuteStates(list, walker, finishAction);
                return;
            }

            state.Execute(walker, (w) => { ExecuteStates(list, w, finishAction); });
        }
    }
}
