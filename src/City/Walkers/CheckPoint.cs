/*
 * Acts as a hub that keeps handing walkers to randomly chosen states. AddWalker and SpawnWalker
 * queue walkers, and each Update drains the queue and starts one state per walker. That state's
 * finish callback queues the walker here again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace City.Walkers
{
    public class CheckPoint : MonoBehaviour
    {
        private List<Walker> _avaitingWalkers = new List<Walker>();

        public bool          CanSpawn;
        public List<State>   WalkerStates = new List<State>();

        public State         SpawnState;

        private void ProcessWalker(Walker walker)
        {
            if (walker == null)
                return;

            // Up to ten random picks are tried. Null states and busy Singletone states are
            // skipped, and if all ten fail the walker is requeued for the next frame.
            for (int i = 0; i < 10; i++)
            {
                var state = WalkerStates[Random.Range(0, WalkerStates.Count)];

                if (state == null)
                {
                    CoreBase.LogError(gameObject.name + ": state is null!!");
                    continue;
                }

                if (state.Singletone && state.IsBusy())
                    continue;

                state.Execute(walker, w => { AddWalker(w); });
                return;
            }
            AddWalker(walker);
        }

        public void AddWalker(Walker walker)
        {
            if (walker == null)
                return;

            _avaitingWalkers.Add(walker);
        }

        private void Update()
        {
            if (_avaitingWalkers.Count == 0)
                return;

            // Copying and then clearing means walkers added during processing, such as by a state
            // that finishes immediately, go into the next frame's batch instead of changing the
            // list being iterated.
            var tmpWalkers = new List<Walker>(_avaitingWalkers);
            _avaitingWalkers.Clear();

            foreach (var walker in tmpWalkers)
            {
                ProcessWalker(walker);
            }
        }

        public void SpawnWalker(Walker walker)
        {
            if (walker == null)
                return;

            walker.transform.position = transform.position;

            if (SpawnState == null)
            {
                AddWalker(walker);
                return;
            }

            SpawnState.Execute(walker, (w) => { AddWalker(w); });
        }
    }
}
