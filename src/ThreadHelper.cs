using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs jobs on worker threads. A job made by WaitJob has a completion that runs on the main thread:
/// CoreBase.Update calls ThreadHelper.Update() every frame, and that call runs the completions of the
/// jobs finished since. A job made by CreateJob has no completion; its caller polls Job.IsDone.
/// </summary>
public static class ThreadHelper
{
    /// <summary>
    /// One job on its worker thread. IsDone turns true when the job has ended, also when it threw;
    /// Result is what a job that returns a value returned, else null.
    /// </summary>
    public class Job
    {
        private readonly Func<object> _work;
        private volatile bool _isDone;

        internal Job(Func<object> work)
        {
            _work = work;
        }

        public bool IsDone { get { return _isDone; } }

        public object Result { get; private set; }

        public Exception Error { get; private set; }

        internal void Start(Action completion)
        {
            var thread = new Thread(() =>
            {
                try
                {
                    Result = _work();
                }
                catch (Exception e)
                {
                    Error = e;
                    Debug.LogException(e);
                }
                _isDone = true;
                if (completion != null)
                    lock (_completions)
                        _completions.Enqueue(completion);
            });
            // A worker must not keep the process alive when the game quits.
            thread.IsBackground = true;
            thread.Start();
        }
    }

    private static readonly Queue<Action> _completions = new Queue<Action>();

    public static Job CreateJob(Action job)
    {
        return CreateJob(() => { job(); return null; });
    }

    public static Job CreateJob(Func<object> job)
    {
        var result = new Job(job);
        result.Start(null);
        return result;
    }

    /// <summary>
    /// Runs job on a worker thread, then onDone on the main thread, in the ThreadHelper.Update() of
    /// a later frame. onDone runs also when the job threw, so that a caller waiting on it goes on.
    /// </summary>
    public static Job WaitJob(Action job, Action onDone = null)
    {
        var result = new Job(() => { job(); return null; });
        result.Start(onDone);
        return result;
    }

    /// <summary>
    /// The main thread's pump: runs the completions of the jobs finished since the last call.
    /// CoreBase.Update calls it once a frame.
    /// </summary>
    public static void Update()
    {
        while (true)
        {
            Action completion;
            lock (_completions)
            {
                if (_completions.Count == 0)
                    return;
                completion = _completions.Dequeue();
            }
            try
            {
                completion();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
