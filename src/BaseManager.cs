/*
 * Base for the game's managers: static shortcuts to the game, user and dictionary, plus one timer
 * list shared by all subclasses. A coroutine checks the list every frame and raises the shared
 * TimerDone delegate once for each timer whose remaining time has reached zero, then asks the
 * server for changes.
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using UnityEngine;

public abstract class BaseManager
    {
        private static readonly List<TimerData> _timersData = new List<TimerData>();
        private static int _timerFrame;

        protected static ParameterHandler<TimerData> TimerDone;

        public static DictionaryInfo.Dictionary Dictionary
        {
            get { return Game.Dictionary; }
        }

        public static Game Game
        {
            get { return CoreBase.Game; }
        }

        public static User User
        {
            get { return Game.User; }
        }

        public static CityData GetCity(int cityId)
        {
        	return User.GetCity(cityId);
        }
        
        protected BaseManager()
        {
        }

        /// <summary>
        /// Each call starts another coroutine and adds another GameStopped handler; the per-frame
        /// guard in UpdateQueue keeps the timers from being checked twice in one frame.
        /// </summary>
        public void StartUpdatedQueueCoroutine()
        {
        	CoreBase.Game.StartCoroutine(UpdateQueueCoroutine());
        	CoreBase.Game.GameStopped += GameStoppedHandler;
        }
        
        IEnumerator UpdateQueueCoroutine()
        {
	        while (true)
	        {
	            yield return null;
	            // Waits a second at a time until a user with cities exists and the game is
	            // started.
	            if (User == null || User.Cities == null || !CoreBase.Game.IsStarted)
	            {
	                yield return new WaitForSeconds(1);
	                continue;
	            }
	            UpdateQueue();
	        }
        }

        protected static bool UpdateQueue()
        {
            // Gives one pass per frame even when both the coroutine and UpdateTime call it.
            if (_timerFrame == Time.frameCount)
            {
                return false;
            }

            _timerFrame = Time.frameCount;

            bool update = false;
            // Walks backwards because TimerDone handlers may call RemoveTimer on the current
            // entry; removal then only shifts entries already visited.
            for (int i = _timersData.Count - 1; i >= 0; i--)
            {
                TimerData data = _timersData[i];

                // Entries with Time 0 are skipped, and Fired makes TimerDone run at most once per
                // entry while it stays listed.
                if (data.Time == 0)
                {
                    continue;
                }

                if (data.Fired || data.RemainingTime > 0)
                {
                    continue;
                }

                data.Fired = true;
                if (TimerDone != null)
                {
                    TimerDone(data);
                }

                update = true;
            }

            if (!update) return false;
            
        	// One delayed RequestChanges per pass, however many timers fired.
        	Helper.Wait(0.2f, CoreBase.Server.Game.RequestChanges, "RequestChanged");
        	
            return true;
        }

        public static bool UpdateTime()
        {
            return UpdateQueue();
        }

        protected static void AddTimer(TimerData data)
        {
            if (_timersData.Contains(data))
            {
                CoreBase.LogWarning("Same time already added: {0}", data);
                return;
            }
            _timersData.Add(data);
        }

        protected static void RemoveTimer(TimerData data)
        {
            _timersData.Remove(data);
        }

        void GameStoppedHandler()
        {
            _timersData.Clear();
        }
        
    }
