/*
 * Plays and restores a walker's animations and records which movement State is running on it. A
 * State calls SetState when it starts and clears it when it finishes. Clicks are accepted only
 * while that state allows pausing; a click plays a random click animation, then crossfades back to
 * the last animation stored by PlayAnimation. SetParent registers the walker in a WalkersSystem
 * list, and OnDestroy removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace City.Walkers
{
    /// <summary>
    /// Прохожий
    /// </summary>
    public class Walker : MonoBehaviour 
    {
        /// <summary>
        /// Name fragments are matched as __name__, so a clip called walk__idle__2 is found by the
        /// name idle as well as by its full name.
        /// </summary>
        private const string SEPARATOR = "__";    

        public Animation Animation;

        /// <summary>
        /// Минимальная скорость
        /// </summary>
        [Range(.1f, 200)]
        public float MinSpeed = 10f;

        /// <summary>
        /// Максимальная скорость
        /// </summary>
        [Range(.1f, 200)]
        public float MaxSpeed = 10f;
        /// <summary>
        /// Reset to zero by ContinueState2 once a click animation has finished.
        /// </summary>
        public float extraStepTime;

        /// <summary>
        /// Текущая скорость
        /// </summary>
        [NonSerialized]
        public Vector3 Speed = Vector3.zero;

        /// <summary>
        /// Состояние передвижения
        /// </summary>
        private State currentState;
        private WalkersSystem parent;

        public List<string> ClickAnimations = new List<string>();

        private string stateAnimation = string.Empty;
        
        protected bool _canStateContinue = true;
        public bool CanStateContinue
        {
            get { return this._canStateContinue; }
        }

        private void Awake()
        {
            // One random value is spread over all three axes; with the defaults MinSpeed =
            // MaxSpeed = 10 the speed is (10, 10, 10).
            Speed = Vector3.one * UnityEngine.Random.Range(MinSpeed, MaxSpeed);
        }

        private void OnDestroy()
        {
            if (parent != null)
            {
                parent.ActiveWalkers.Remove(this);
            }
        }

        /// <summary>
        /// Запустить анимацию
        /// </summary>
        /// <param name="animationName">Имя анимации</param>
        /// <param name="fade">плавно запскать</param>
        /// <param name="fadeTime">время перехода</param>
        public void PlayAnimation(string animationName, bool fade = true, float fadeTime = 0.3f)
        {
            // Stored before the checks below, so ContinueState and OnEnable can replay this name
            // later even if no clip matched now.
            stateAnimation = animationName;
            if (Animation == null) return;

            AnimationState anim = FindState(stateAnimation);

            if (anim == null)
            {
                CoreBase.LogWarning(
                    "Can't find animation : " + animationName + " on walker : " + gameObject.name);
                return;
            }

            if (!fade)
            {
                Animation.Play(anim.name, PlayMode.StopAll);
                return;
            }

            // PlayMode.StopAll fades out every other clip while this one fades in over fadeTime.
            Animation.CrossFade(anim.name, fadeTime, PlayMode.StopAll);
        }

        /// <summary>
        /// Получить длину анимации
        /// </summary>
        public float GetAnimationLength(string animationName)
        {
            if (Animation == null) return 0;

            // Lookup here is by exact clip name, unlike FindState, so passing only a __name__
            // fragment returns 0.
            var anim = Animation[animationName];
            if (anim == null) return 0;
            return anim.length;
        }

        /// <summary>
        /// Назначить систему прохожих
        /// </summary>
        public void SetParent(WalkersSystem walkersSystem)
        {
            parent = walkersSystem;
            parent.ActiveWalkers.Add(this);
        }

        /// <summary>
        /// Unity calls this when a click is released over the collider it started on. Clicks are
        /// ignored while no state is running, while the state cannot pause, or while a previous
        /// click animation is still playing.
        /// </summary>
        public void OnMouseUpAsButton()
        {
            if (currentState == null || !currentState.CanPause) return;
            if (!_canStateContinue) return;            

            string newAnimation = ClickAnimations != null && ClickAnimations.Count > 0 ? ClickAnimations[UnityEngine.Random.Range(0, ClickAnimations.Count)] : null;
            if (newAnimation == null) return; 

            UnityEngine.AnimationState anim = this.Animation[newAnimation];
            if (anim == null) return;

            _canStateContinue = false;            
            // The return crossfade starts 0.3 s before the clip ends; for a 2 s clip ContinueState
            // runs at 1.7 s and ContinueState2 at 2.0 s, and a clip shorter than 0.3 s gives 0.
            float time = anim.length - 0.3f;
            if (time < 0) time = 0;

            Animation.CrossFade(newAnimation, 0.3f);

            // Invoke finds these methods by name, so renaming them stops the walker from ever
            // accepting another click.
            Invoke("ContinueState", time);
            Invoke("ContinueState2", time + 0.3f);
        }

        public void ToggleAnimations(bool isActive)
        {
            // This is the same flag that blocks clicks, so passing false also suppresses click
            // animations until it is set back to true.
            _canStateContinue = isActive;
        }
        private void OnEnable()
        {
            // Resumes the last state animation when the walker is re-enabled, if one was ever
            // requested.
            if (!string.IsNullOrEmpty(stateAnimation)) ContinueState();
        }

        public void ContinueState()
        {
            if (Animation == null) return;

            // Looks up stateAnimation with the same exact or separator match as PlayAnimation.
            AnimationState anim = FindState(stateAnimation);
            if (anim == null)
            {
                CoreBase.LogWarning("Can't find animation : " + stateAnimation + " on walker : " + gameObject.name);
                return;
            }

            Animation.CrossFade(anim.name, 0.3f);
        }

        private AnimationState FindState(string animationName)
        {
            foreach (AnimationState state in Animation)
            {
                // Both sides are lower-cased, so matching ignores case; the first clip in the
                // component's order that matches wins.
                if (state.name.ToLower() == animationName.ToLower() || state.name.ToLower().IndexOf(SEPARATOR + animationName.ToLower() + SEPARATOR) > -1)
                {
                    return state;
                }
            }
            return null;
        }

        public void ContinueState2()
        {
            // Reopens clicks only after the 0.3 s return crossfade started by ContinueState has
            // run.
            _canStateContinue = true;
            extraStepTime = 0;
        }

        public void SetState(State state)
        {
            currentState = state;
        }
    }
}
