/*
 * Moves a walker along a path of points stored relative to this state's transform, then passes it
 * on. Start converts the points to world space once. The TravelCoroutine started by
 * ExecuteInternal then advances the walker each frame by its speed times the elapsed time, turning
 * it toward the current point and carrying leftover time from one point to the next. Time left
 * after the last point is stored in walker.extraStepTime for the next state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace City.Walkers
{
    public class TravelState : State
    {
        [Serializable]
        public class TravelStateBezierNode
        {
            public Vector2  Position;
            public Vector2  InPosition;
            public Vector2  OutPosition;
        }

        public string   WalkAnimationName = "Walk";

        [Range(0.1f, 5)]
        public float    MinSpeedMultiplier = 1.0f;
        [Range(0.1f, 5)]
        public float    MaxSpeedMultiplier = 1.0f;

        public float    RotationSpeed = 1.0f;

        public Transform     TargetTransform;
        public CheckPoint    TargetCheckPoint;

        [HideInInspector]
        [SerializeField]
        public List<TravelStateBezierNode> BezierNodes = new List<TravelStateBezierNode>();

        [HideInInspector]
        [SerializeField]
        public Vector2 InPosition    = Vector2.zero;

        [HideInInspector]
        [SerializeField]
        public Vector2 OutPosition   = Vector2.zero;

        [HideInInspector]
        [SerializeField]
        public List<Vector3>    Points      = new List<Vector3>();

        [SerializeField]
        [HideInInspector]
        public List<Vector3>    LocalPoints = new List<Vector3>();
        private List<Vector3>   ConvertedPoints = new List<Vector3>();

        private bool    busy;

        public override bool CanPause
        {
            get
            {
                return true;
            }
        }

        private void Awake()
        {
            // Moves world-space Points into LocalPoints once, only while LocalPoints is still
            // empty, and clears Points afterwards.
            if (LocalPoints.Count != 0 || Points.Count == 0)
            {
                return;
            }
            foreach (var point in Points)
            {
                LocalPoints.Add(transform.InverseTransformPoint(point));
            }
            Points.Clear();
        }

        private void Start()
        {
            // The world path is fixed here, so moving this object after Start does not move the
            // path.
            foreach (var point in LocalPoints)
            {
                ConvertedPoints.Add(transform.TransformPoint(point));
            }
        }

        public override bool IsBusy()
        {
            return busy;
        }

        protected override void ExecuteInternal(Walker walker, Action<Walker> finishAction)
        {
            if (walker == null)
            {
                FireFinish(walker, finishAction);
                return;
            }

            busy = true;
            StartCoroutineAdvanced(TravelCoroutine(walker, finishAction));
        }

        private IEnumerator TravelCoroutine(Walker walker, Action<Walker> finishAction)
        {
            // Vector3.Scale later applies this per axis, so each axis of walker.Speed sets the
            // speed along that axis.
            Vector3 speed = walker.Speed * UnityEngine.Random.Range(MinSpeedMultiplier, MaxSpeedMultiplier);
            walker.PlayAnimation(WalkAnimationName, true, 0.3f);

            Transform walkerTransform = walker.transform;

            var points = ConvertedPoints.ToArray();
            int i = 0;
            var point = points[i];

            float timeToSpend = Time.deltaTime;

            while (true)
            {
                if (timeToSpend == 0)
                {
                    yield return null;
                    timeToSpend = Time.deltaTime;
                }

                // While paused, the waited time accumulates in extraStepTime. Once the walker may
                // continue, it is added to timeToSpend together with any leftover from a previous
                // state.
                while (!walker.CanStateContinue)
                {
                    yield return null;
                    walker.extraStepTime += Time.deltaTime;
                }

                timeToSpend += walker.extraStepTime;
                walker.extraStepTime = 0;

                bool rotate = true;

                Quaternion startRotation;
                Quaternion targetRotation;
                DefineRotation(walkerTransform, point, out startRotation, out targetRotation);

                if (rotate)
                {
                    rotate = DoRotation(timeToSpend, startRotation, targetRotation, walkerTransform);
                }

                var direction       = point - walkerTransform.position;
                float maximumStep   = direction.sqrMagnitude;
                // Already at the point: snap to it and target the next one, ending after the last.
                if (Mathf.Approximately(maximumStep, 0f))
                {
                    walkerTransform.position = point;
                    if (++i > points.Length - 1)
                        break;
                    point = points[i];
                    continue;
                }

                var step    = Vector3.Scale(direction.normalized, speed * timeToSpend);
                float stepM = step.sqrMagnitude;
                // Squared lengths are compared, and a positive difference means this step would
                // pass the point.
                float extraStepM = Mathf.Max(stepM - maximumStep, 0f);
                if (stepM > 0 && extraStepM > 0)
                {
                    float power = step.magnitude;
                    // Keeps the unused part of the time for the next segment. Example: speed 2 and
                    // 0.5 s give a 1 unit step, and with 0.25 units left to the point, 0.375 s
                    // remain after snapping.
                    timeToSpend *= (power - direction.magnitude) / power;
                    walkerTransform.position = point;
                    if (++i > points.Length - 1)
                        break;
                    point = points[i];
                    continue;
                }
                else
                {
                    // The whole time fits before the point, so nothing carries over and the next
                    // pass waits a frame.
                    timeToSpend = 0;
                }

                walkerTransform.position = walkerTransform.position + step;
            }

            walker.extraStepTime = timeToSpend;
            busy                 = false;

            // With a target check point, the finish callback gets null and the walker is queued at
            // TargetCheckPoint instead.
            if (TargetCheckPoint != null)
            {
                FireFinish(null, finishAction);
                TargetCheckPoint.AddWalker(walker);
            }
            else
            {
                FireFinish(walker, finishAction);
            }
        }

        private void DefineRotation(Transform walkerTransform, Vector3 point, out Quaternion startRotation, out Quaternion targetRotation)
        {
            // LookAt turns the walker to face the point only to read the facing rotation, and
            // DoRotation then overwrites it.
            startRotation = walkerTransform.localRotation;

            walkerTransform.LookAt(point, transform.up);
            targetRotation = walkerTransform.localRotation;
        }

        private bool DoRotation(float timeToSpend, Quaternion startRotation, Quaternion targetRotation, Transform walkerTransform)
        {
            // Each call turns the walker by a share of timeToSpend / 0.2 of the remaining angle.
            // At 60 frames per second that is about 8 percent per frame, and a step of more than
            // 0.2 s turns it fully.
            walkerTransform.localRotation = Quaternion.Lerp(startRotation, targetRotation, timeToSpend / 0.2f);

            if (timeToSpend > 0.2f)
            {
                return false;
            }

            return true;
        }
    }
}
