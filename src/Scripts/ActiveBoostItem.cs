/*
 * Shows one active boost of the current user as a control with a description, remaining-time text,
 * a progress fraction, an icon, an info flag with link text, and a press-effect flag. The
 * constructor starts a coroutine on PanelManager that calls UpdateData, then waits a second and
 * repeats while _isActive is true. UpdateData looks up the user's boost entry for the stored
 * BoostType and fills the values. When that entry is gone it clears _isActive and calls Clean,
 * which stops the coroutine. Each value lives in an EZData Property<T>, exposed both as the
 * Property object and as a plain get/set wrapper. Subclasses can override UpdateData and set
 * _isActive themselves.
 */
using System;
using System.Collections;
using System.Diagnostics;
using EZData;
using JetBrains.Annotations;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Scripts
{
    public class ActiveBoostItem : DynamicControl
    {
        /// <summary>
        /// Set by UpdateData on each refresh and read by the coroutine right after it; false ends
        /// the refresh loop. Protected so subclasses with their own notion of "active" can drive
        /// it.
        /// </summary>
        protected bool _isActive;
        private readonly BoostType _type;

        /// <summary>
        /// Kept so Clean can stop the same enumerator the constructor started.
        /// </summary>
        private IEnumerator _updateCoroutine;

        /// <summary>
        /// With Unity's StartCoroutine the iterator runs up to its first yield at once, so the
        /// first UpdateData call (a subclass override included) happens inside this constructor,
        /// before MoreAbout and IsInfo are set below and before any subclass constructor body.
        /// </summary>
        public ActiveBoostItem(BoostType type) : base("ActiveBoostItem")
        {
            _type = type;
            _updateCoroutine = UpdateCoroutine();
            PanelManager.Instance.StartCoroutine(_updateCoroutine);
            // Every item starts with empty link text; only the city skin boost turns IsInfo on and
            // gets the localized link text wrapped in the underline markup tags.
            MoreAbout = string.Empty;
            if (_type == BoostType.CitySkinBoost)
            {
                IsInfo = true;
                MoreAbout = "[u]" + Language.Bank_Dialog.MoreInfoOnItemBonuses + "[-]";
            }
        }

        // Description
        private readonly Property<string> _privateDescriptionProperty = new Property<string>();

        public Property<string> DescriptionProperty
        {
            [DebuggerHidden, System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this._privateDescriptionProperty;
            }
        }

        public string Description
        {
            [System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this.DescriptionProperty.GetValue();
            }
            [System.Runtime.CompilerServices.CompilerGenerated]
            set
            {
                this.DescriptionProperty.SetValue(value);
            }
        }

        // More About
        private readonly Property<string> _privateMoreAboutProperty = new Property<string>();

        public Property<string> MoreAboutProperty
        {
            [DebuggerHidden, System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this._privateMoreAboutProperty;
            }
        }

        public string MoreAbout
        {
            [System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this.MoreAboutProperty.GetValue();
            }
            [System.Runtime.CompilerServices.CompilerGenerated]
            set
            {
                this.MoreAboutProperty.SetValue(value);
            }
        }

        // RemainingTime
        private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();

        public Property<string> RemainingTimeProperty
        {
            [DebuggerHidden, System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this._privateRemainingTimeProperty;
            }
        }

        public string RemainingTime
        {
            [System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this.RemainingTimeProperty.GetValue();
            }
            [System.Runtime.CompilerServices.CompilerGenerated]
            set
            {
                this.RemainingTimeProperty.SetValue(value);
            }
        }

        // TimeSeconds
        private readonly Property<double> _privateTimeSecondsProperty = new Property<double>();

        public Property<double> TimeSecondsProperty
        {
            [DebuggerHidden, System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this._privateTimeSecondsProperty;
            }
        }

        public double TimeSeconds
        {
            [System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this.TimeSecondsProperty.GetValue();
            }
            // RemainingTime is rewritten before the number is stored, so anything reacting to
            // TimeSecondsProperty already finds the formatted text in step with it.
            set
            {
                this.RemainingTime = Helper.SecondsToString(value);
                this.TimeSecondsProperty.SetValue(value);
            }
        }

        // Progress
        private readonly Property<float> _privateProgressProperty = new Property<float>();

        public Property<float> ProgressProperty
        {
            [DebuggerHidden, System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this._privateProgressProperty;
            }
        }

        public float Progress
        {
            [System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this.ProgressProperty.GetValue();
            }
            [System.Runtime.CompilerServices.CompilerGenerated]
            set
            {
                this.ProgressProperty.SetValue(value);
            }
        }


        // Icon Texture
        private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
        public Property<Texture2D> IconTextureProperty
        {
            [DebuggerHidden, System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this._privateIconTextureProperty;
            }
        }

        public Texture2D IconTexture
        {
            [System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this.IconTextureProperty.GetValue();
            }
            [System.Runtime.CompilerServices.CompilerGenerated]
            set
            {
                this.IconTextureProperty.SetValue(value);
            }
        }
        
        // Is Info
        private readonly Property<bool> _privateIsInfoProperty = new Property<bool>();

        public Property<bool> IsInfoProperty
        {
            [DebuggerHidden, System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this._privateIsInfoProperty;
            }
        }

        public bool IsInfo
        {
            [System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this.IsInfoProperty.GetValue();
            }
            [System.Runtime.CompilerServices.CompilerGenerated]
            set
            {
                this.IsInfoProperty.SetValue(value);
            }
        }

        // Uber effect
        private readonly Property<bool> _privateUberEffectEnableProperty = new Property<bool>();

        public Property<bool> UberEffectEnableProperty
        {
            [DebuggerHidden, System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this._privateUberEffectEnableProperty;
            }
        }

        public bool UberEffectEnable
        {
            [System.Runtime.CompilerServices.CompilerGenerated]
            get
            {
                return this.UberEffectEnableProperty.GetValue();
            }
            [System.Runtime.CompilerServices.CompilerGenerated]
            set
            {
                this.UberEffectEnableProperty.SetValue(value);
            }
        }
        

        /// <summary>
        /// Press handlers turn the effect flag on at press start and off at press end; nothing else
        /// changes it here.
        /// </summary>
        public void PressStart()
        {
            UberEffectEnable = true;
        }

        public void PressEnd()
        {
            UberEffectEnable = false;
        }
        

        // -----------------Logic-----------------

        private IEnumerator UpdateCoroutine()
        {
            // UpdateData runs before the check, so a boost that has already vanished is caught on
            // the very first pass and the loop ends without waiting.
            while (true)
            {
                UpdateData();
                if (!_isActive )
                {
                    yield break;
                }
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Stops the stored enumerator before clearing the reference, then lets the base control
        /// clean up; UpdateData calls this itself when the boost disappears.
        /// </summary>
        public override void Clean()
        {
            PanelManager.Instance.StopCoroutine(_updateCoroutine);
            _updateCoroutine = null;
            base.Clean();
        }

        public virtual void UpdateData()
        {
            // With no user yet the call returns and leaves _isActive as it was; on the first pass
            // it is still false, so the coroutine stops after this call.
            if (CoreBase.Game.User == null)
            {
                return;
            }

            Data.BoostData boostData;
            // A missing entry means the boost has ended: the item marks itself inactive and cleans
            // up, which also stops the refresh loop.
            if (!CoreBase.Game.User.Boosts.TryGetValue(_type, out boostData))
            {
                _isActive = false;
                Clean();
                return;
            }
            _isActive = true;
            Description = GetLocalizedActiveBoostDescription(boostData);
            TimeSeconds = boostData.RemainingTime;
            // Progress is the elapsed fraction of the boost, for example 30 seconds left of 120
            // gives 1 - 0.25 = 0.75; a zero total gives 0 so the division is never made.
            Progress = boostData.TotalTime != 0
                           ? 1f - boostData.RemainingTime / boostData.TotalTime
                           : 0f;

            DictionaryInfo.Item item;
            // The icon comes from the item that granted the boost when the item dictionary knows
            // its id; otherwise the generic icon path of the boost type is used.
            if (CoreBase.Game.Dictionary.Items.TryGetValue(boostData.BoostItemId, out item))
            {
                SetImage(IconTextureProperty, item.IconURL, false);
            }
            else
            {
                var itemPath = CoreBase.Game.Dictionary.BoostTypes[_type].IconPath;
                SetImage(IconTextureProperty, itemPath, false);
            }
        }

        /// <summary>
        /// Picks the localized text by the boost type's enum value used as an index. Speed-up text
        /// is returned as stored, with neither a bounds check nor formatting. Other types need an
        /// index inside the list; empty text stays empty, and otherwise boostData.Value fills the
        /// {0} placeholder of the template. Out-of-range types get an empty string.
        /// </summary>
        protected static string GetLocalizedActiveBoostDescription(Data.BoostData boostData)
        {
            var index = (int)boostData.Id;
            if (boostData.Id == BoostType.Speedup)
            {
                return Language.Boosts.ActiveBoostsDescription[index];
            }
            if (index < Language.Boosts.ActiveBoostsDescription.Count)
            {
                return string.IsNullOrEmpty(Language.Boosts.ActiveBoostsDescription[index])
                           ? string.Empty
                           : string.Format(Language.Boosts.ActiveBoostsDescription[index], boostData.Value);
            }
            return string.Empty;
        }
    }
}
