/*
 * Base for server objects that count down. On construction and on each Update, it converts the
 * server's remaining-seconds field into absolute local StartTime and EndTime, correcting for how
 * long ago the data was received. RemainingTime is then derived from EndTime and the local clock,
 * recomputed at most once per Unity frame. Subclasses supply TimerKey and may override Time,
 * TotalTime and ProcessTime.
 */
using System;
using UnityEngine;

namespace Data
{
    public class TimerData : BaseData
    {
        private float _remainingTime;
        /// <summary>
        /// Starts at -1, which Unity's frame count never equals, so the first RemainingTime read
        /// always computes.
        /// </summary>
        private int _frame = -1;

        /// <summary>
        /// FreeAccelerateDisabled turns true once fewer than this many seconds remain.
        /// </summary>
        private const float FreeAccelerateDisableSeconds = 5; // отключаем БУ за 5 сек до окончания

        public DateTime StartTime = DateTime.Now;
        public DateTime EndTime = DateTime.Now;

        #region Properties

        /// <summary>
        /// timer key
        /// </summary>
        public virtual string TimerKey
        {
            get { return "0"; }
        }

        /// <summary>
        /// City ID
        /// </summary>
        public virtual int CityId { get; set; }

        /// <summary>
        /// время
        /// </summary>
        public virtual float Time
        {
            get { return GetCachedFloat("t"); }
        }

        /// <summary>
        /// general time
        /// </summary>
        public virtual float TotalTime
        {
            get { return GetCachedFloat("s"); }
        }

        /// <summary>
        /// событие отработано?
        /// </summary>
        public bool Fired { get; set; }

        /// <summary>
        /// оставшееся время в фактических секундах
        /// </summary>
        public float RemainingTime
        {
            get
            {
                if (_frame != UnityEngine.Time.frameCount)
                {
                    _frame = UnityEngine.Time.frameCount;
                    // For example, an EndTime 12.5 s ahead gives 12.5. Past the end the value is
                    // negative, and the return clamps it to 0.
                    _remainingTime = (float)(EndTime - DateTime.Now).TotalSeconds;
                }

                return (_remainingTime > 0) ? _remainingTime : 0;
            }
        }

        /// <summary>
        /// время получения
        /// </summary>
        public DateTime ReceiveTime { get; private set; }

        #endregion

        #region Constructor
        
        public TimerData(SimpleJson.JSONNode data, DateTime receiveTime) : base(data)
        {
            ProcessTime(receiveTime);
        }

        #endregion

        #region Methods

        public override void Update(BaseData data)
        {
            base.Update(data);
            Fired = false;
            // Reset so the next RemainingTime read uses the new EndTime instead of a value cached
            // earlier in this frame.
            _frame = -1;

            TimerData timerData = data as TimerData;
            // Update data that is not a TimerData has no receive time, so now is used and no
            // elapsed-time correction applies.
            ProcessTime((timerData != null) ? timerData.ReceiveTime : DateTime.Now);
        }

        /// <summary>
        /// Осталось ли меньше 5 секунд?
        /// </summary>
        public bool FreeAccelerateDisabled()
        {
            return RemainingTime < FreeAccelerateDisableSeconds;
        }

        protected virtual void ProcessTime(DateTime receiveTime)
        {
            ReceiveTime = receiveTime;
            TimeSpan delta = DateTime.Now - ReceiveTime;
            // Example: "t" = 60, received 2 s ago, so time = 58 and EndTime = now + 58 s. With "s"
            // = 300, StartTime = EndTime − 300 s, which is 242 s ago.
            float time = Time - (float)delta.TotalSeconds;
            
            EndTime = DateTime.Now.AddSeconds(time);
            StartTime = EndTime.AddSeconds(-TotalTime);
        }

        #endregion
    }
}
