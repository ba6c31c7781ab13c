using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace City.Walkers
{
    /// <summary>
    /// Состояние передвижения
    /// </summary>
    public abstract class State : MonoBehaviour
    {
        [Header("Настройки выполнения")]
        public bool Singletone;

        /// <summary>
        /// Holds the wrapped routines so OnDisable and OnEnable can stop them and resume them.
        /// </summary>
        private Dictionary<string, IEnumerator> _activeRoutines = new Dictionary<string, IEnumerator>();

        /// <summary>
        /// Возможно ли перерывать состояние
        /// </summary>
        public virtual bool CanPause
        {
            get { return false; }
        }

        /// <summary>
        /// Выполнить состояние
        /// </summary>
        public void Execute(Walker walker, Action<Walker> finishAction)
        {
            // With no walker, the finish callback still runs, with null.
            if (walker == null)
            {
                if (finishAction != null)
                    finishAction(null);
                return;
            }

            // The state is assigned before running. FireFinish clears it again.
            walker.SetState(this);
            ExecuteInternal(walker, finishAction);
        }

        /// <summary>
        /// Выполнить состояние internal
        /// </summary>
        protected virtual void ExecuteInternal(Walker walker, Action<Walker> finishAction)
        {
            // The base state finishes immediately.
            FireFinish(walker, finishAction);
        }

        protected void FireFinish(Walker walker, Action<Walker> finishAction)
        {
            if (walker != null)
                walker.SetState(null);

            if (finishAction != null)
                finishAction(walker);
        }

        /// <summary>
        /// Занято ли состояние
        /// </summary>
        public virtual bool IsBusy()
        {
            return false;
        }

        /// <summary>
        /// Запустить корутину
        /// </summary>
        protected void StartCoroutineAdvanced(IEnumerator enumerator)
        {
            // The key comes from the enumerator's hash. Add throws if the same enumerator is
            // registered while it is still active.
            string hash = string.Empty + enumerator.GetHashCode();
            IEnumerator routine = WatchRoutine(enumerator, hash);
            _activeRoutines.Add(hash, routine);

            // Это не должно вызываться всегда: если объект неактивен,
            // то StopCoroutine и StartCoroutine в OnDisable и OnEnable
            // сделают свое дело за нас.
            if (isActiveAndEnabled)
                StartCoroutine(routine);
        }

        /// <summary>
        /// Проверить, что корутина продолжает выполняться при паузе
        /// </summary>
        private IEnumerator WatchRoutine(IEnumerator routine, string hash)
        {
            // The wrapped routine first advances one frame after start.
            yield return null;

            // Держим кароутину запущенной, пока спрашивают не активен ли объект
            // OR пока корутина не закончилась
            while (!isActiveAndEnabled || routine.MoveNext())
            {
                yield return routine.Current;
            }
            _activeRoutines.Remove(hash);
        }

        private void OnDisable()
        {
            // Iterate a copy, because a resumed routine can finish synchronously and remove itself
            // from the dictionary.
            var copy = new Dictionary<string, IEnumerator>(_activeRoutines);
            foreach (var routine in copy)
            {
                StopCoroutine(routine.Value);
            }
        }

        private void OnEnable()
        {
            var copy = new Dictionary<string, IEnumerator>(_activeRoutines);
            foreach (var routine in copy)
            {
                // Resumes the same enumerator where it stopped; it does not restart it.
                StartCoroutine(routine.Value);
            }
        }
    }
}
