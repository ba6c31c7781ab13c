/*
 * Top panel variant that adds two bindable EZData properties, the user city object and a click
 * effect flag, and customizes the click sound, hide position, coordinate text and home visibility
 * test. Its distance show and hide steps also fade the user city widget: a reset sets it to full
 * alpha, each show step dims it by 0.05, a quick-hide reset sets it to 0, and each quick-hide step
 * brightens it by 0.05. UserCityGameObject must be set to an object carrying a UIWidget before any
 * distance method runs.
 */
using UnityEngine;

namespace Veltelix
{
    public class UpPanel : global::UpPanel
    {
        /// <summary>
        /// Backing property that UI binding can observe; UserCityGameObject reads and writes
        /// through it.
        /// </summary>
        readonly EZData.Property<GameObject> _privateUserCityGameObjectProperty = new EZData.Property<GameObject>();

        public EZData.Property<GameObject> UserCityGameObjectProperty
        {
            get
            {
                return _privateUserCityGameObjectProperty;
            }
        }

        public GameObject UserCityGameObject
        {
            get
            {
                return UserCityGameObjectProperty.GetValue();
            }
            set
            {
                UserCityGameObjectProperty.SetValue(value);
            }
        }

        readonly EZData.Property<bool> _privateClickEffectEnabledProperty = new EZData.Property<bool>();

        public EZData.Property<bool> ClickEffectEnabledProperty
        {
            get
            {
                return _privateClickEffectEnabledProperty;
            }
        }

        public bool ClickEffectEnabled
        {
            get
            {
                return ClickEffectEnabledProperty.GetValue();
            }
            set
            {
                ClickEffectEnabledProperty.SetValue(value);
            }
        }

        /// <summary>
        /// PressStart and PressEnd switch the bound click effect flag on and off.
        /// </summary>
        public void PressStart()
        {
            ClickEffectEnabled = true;
        }

        public void PressEnd()
        {
            ClickEffectEnabled = false;
        }
        #region Overriden methods
        protected override void PlayerClickSound()
        {
            var soundModule = global::SoundManager.Instance;
            soundModule.PlaySoundByName("tap_knobe_a", false, string.Empty);
        }

        protected override Vector3 GetHidePosition()
        {
            return new Vector3(-384, 50, 0);
        }

        protected override string GetCurrentPosition(Point position)
        {
            // Builds an NGUI color-tagged label; position (12, 34) gives "[79828c]X:[-][c6c2c2]
            // 12[-] [79828c]Y:[-][c6c2c2] 34".
            return "[79828c]X:[-][c6c2c2] " + position.X + "[-] [79828c]Y:[-][c6c2c2] " + position.Y;
        }

        protected override bool IsHomeVisible(Vector2 globalCityPoint)
        {
            // True only strictly inside the open square from -1 to 1 on both axes: (0.5, -0.9)
            // counts as visible, but (1, 0) does not.
            return globalCityPoint.x < 1
                   && globalCityPoint.x > -1
                   && globalCityPoint.y < 1
                   && globalCityPoint.y > -1;
        }

        #region Hide methods

        protected override void HideDistance()
        {
            base.HideDistance();
            // Restores the city widget to full alpha after the base hide.
            UserCityGameObject.GetComponent<UIWidget>().alpha = 1;
        }

        protected override void ShowDistanceCoroutine_ResetObjects()
        {
            // Does not call the base reset; it makes the distance widget transparent and the city
            // widget opaque.
            DistanceGameObject.GetComponent<UIWidget>().alpha = 0;
            UserCityGameObject.GetComponent<UIWidget>().alpha = 1;
        }

        protected override void ShowDistanceCoroutine_ChangeObjects()
        {
            base.ShowDistanceCoroutine_ChangeObjects();
            // Starting from alpha 1, about twenty steps of 0.05 bring the city widget to 0.
            UserCityGameObject.GetComponent<UIWidget>().alpha -= 0.05f;
        }

        protected override void QuickHideDistanceCoroutine_ResetObjects()
        {
            base.QuickHideDistanceCoroutine_ResetObjects();
            UserCityGameObject.GetComponent<UIWidget>().alpha = 0;
        }

        protected override void QuickHideDistanceCoroutine_ChangeObjects()
        {
            base.QuickHideDistanceCoroutine_ChangeObjects();
            // Brightens the city widget by 0.05 per step after the quick-hide reset has set it to
            // 0.
            UserCityGameObject.GetComponent<UIWidget>().alpha += 0.05f;
        }

        #endregion
        #endregion
    }
}
