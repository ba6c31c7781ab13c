/*
 * Defines tutorial overlay screens that all configure the one shared Ngui InputBlockerPanel, plus
 * a static registry that holds one instance of each screen and decides which one is applied.
 * ObjectSelectionTutorialScreen stores a spotlight position, arrow settings, a target object and
 * callbacks set by tutorial stages, and writes all of them to the panel when shown.
 * SolidTutorialScreen applies shading or a blocker and clears every spotlight, arrow and callback.
 * TutorialScreenManager remembers the latest requested screen and holds it back while a forced
 * screen is set, until UnlockForceScreen. Because the screens are shared instances, values set by
 * one stage stay until overwritten or until ClearActiveScreens rebuilds them.
 */
using System;

namespace NetworkManager
{
    /// <summary>
    /// The visibility flags are fixed at construction. Position, target and actions can change and
    /// are all written again on every Show, so an action left null clears the panel's action.
    /// </summary>
    public class ObjectSelectionTutorialScreen : ITutorialScreen
    {
        private UnityEngine.Vector4 _position;
        private UnityEngine.Vector3 _arrowDirection;
        private UnityEngine.Vector2 _arrowOffset;
        private Action _fakeAction;
        private Action _additionalAction;
        private UnityEngine.GameObject _targetObject;

        private bool _arrowVisible;
        private bool _rectAnimVisible;
        private bool _roundAnimVisible;
        private bool _spotVisible;
        private bool _blockerVisible;

        public ObjectSelectionTutorialScreen(bool isArrow, bool isRect, bool isRound, bool isSpot, bool isBlocked)
        {
            _arrowVisible = isArrow;
            _rectAnimVisible = isRect;
            _roundAnimVisible = isRound;
            _spotVisible = isSpot;
            _blockerVisible = isBlocked;

            _fakeAction = null;
            _additionalAction = null;
            _targetObject = null;

            _position = UnityEngine.Vector4.zero;
            // Infinity means no forced rotation. Its sqrMagnitude stays infinite, so Show takes
            // the default arrow placement until ForceArrowRotation stores explicit angles such as
            // (0, 0, 180).
            _arrowDirection = new UnityEngine.Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        }

        /// <summary>
        /// Every position change resets the arrow offset to zero. The two-argument overload sets
        /// the offset afterwards, so an offset must be given again with each new position.
        /// </summary>
        public void UpdatePosition(UnityEngine.Vector4 pos)
        {
            _position = pos;
            _arrowOffset = UnityEngine.Vector2.zero;
        }

        public void UpdatePosition(UnityEngine.Vector4 pos, UnityEngine.Vector2 arrowOffset)
        {
            UpdatePosition(pos);
            _arrowOffset = arrowOffset;
        }

        public void ForceArrowRotation(UnityEngine.Vector3 angles)
        {
            _arrowDirection = angles;
        }

        public void UpdateFakeAction(Action action)
        {
            _fakeAction = action;
        }

        public void UpdateAdditionalAction(Action action)
        {
            _additionalAction = action;
        }

        public void UpdateTargetGameObject(UnityEngine.GameObject target)
        {
            _targetObject = target;
        }

        /// <summary>
        /// Whatever its flags, this screen always activates the panel and hides the dialog shading
        /// and the tutorial dialog. It does not touch DialogContinueAction.
        /// </summary>
        public void Show()
        {
            Ngui.gui.InputBlockerPanel.IsActive = true;
            Ngui.gui.InputBlockerPanel.SetPosition(_position);
            Ngui.gui.InputBlockerPanel.SetArrowOffset(_arrowOffset);

            if (_spotVisible)
                Ngui.gui.InputBlockerPanel.UpdateSpotPosition();

            // An infinite sqrMagnitude is the no-rotation marker set in the constructor; finite
            // angles from ForceArrowRotation take the other branch.
            if (float.IsPositiveInfinity(_arrowDirection.sqrMagnitude))
                Ngui.gui.InputBlockerPanel.UpdateArrowPosition();
            else
                Ngui.gui.InputBlockerPanel.UpdateArrowPosition(_arrowDirection);

            Ngui.gui.InputBlockerPanel.UpdateAnimationEffectPosition();

            Ngui.gui.InputBlockerPanel.TargetObject = _targetObject;

            Ngui.gui.InputBlockerPanel.AdditionalAction = _additionalAction;
            Ngui.gui.InputBlockerPanel.FakeAction = _fakeAction;

            Ngui.gui.InputBlockerPanel.SpotVisible = _spotVisible;
            Ngui.gui.InputBlockerPanel.ArrowVisible = _arrowVisible;
            Ngui.gui.InputBlockerPanel.RectEffectVisible = _rectAnimVisible;
            Ngui.gui.InputBlockerPanel.BlockerVisible = _blockerVisible;
            Ngui.gui.InputBlockerPanel.RoundEffectVisible = _roundAnimVisible;

            Ngui.gui.InputBlockerPanel.DialogShadingVisible = false;
            Ngui.gui.InputBlockerPanel.TutorialDialogVisible = false;
        }
    }

    public class SolidTutorialScreen : ITutorialScreen
    {
        private bool _shadingVisible;
        private bool _blockerVisible;

        public SolidTutorialScreen(bool isShaded, bool isBlocked)
        {
            _shadingVisible = isShaded;
            _blockerVisible = isBlocked;
        }

        /// <summary>
        /// The panel is switched off only when both shading and blocker are off, as for
        /// EmptyTutorialScreen.
        /// </summary>
        public void Show()
        {
            if (!_shadingVisible && !_blockerVisible)
                Ngui.gui.InputBlockerPanel.IsActive = false;               
            else
                Ngui.gui.InputBlockerPanel.IsActive = true;

            Ngui.gui.InputBlockerPanel.ArrowVisible = false;
            Ngui.gui.InputBlockerPanel.RectEffectVisible = false;
            
            // Only a blocking screen resets the panel position. A shading-only screen leaves the
            // previous position in place.
            if (_blockerVisible)
                Ngui.gui.InputBlockerPanel.SetPosition(new UnityEngine.Vector4(1,1,0,0));
            Ngui.gui.InputBlockerPanel.BlockerVisible = _blockerVisible;
            Ngui.gui.InputBlockerPanel.RoundEffectVisible = false;

            Ngui.gui.InputBlockerPanel.DialogShadingVisible = _shadingVisible;
            Ngui.gui.InputBlockerPanel.SpotVisible = false;
            Ngui.gui.InputBlockerPanel.TutorialDialogVisible = false;

            Ngui.gui.InputBlockerPanel.TargetObject = null;

            Ngui.gui.InputBlockerPanel.FakeAction = null;
            Ngui.gui.InputBlockerPanel.AdditionalAction = null;
            // Unlike the object screen, this also clears the dialog continue action.
            Ngui.gui.InputBlockerPanel.DialogContinueAction = null;
        }
    }

    public static class TutorialScreenManager
    {
        /// <summary>
        /// ActiveScreen is the last screen passed to Show, even while it is held back.
        /// ForcedScreen, when set, takes precedence over it.
        /// </summary>
        private static ITutorialScreen ActiveScreen = null;
        private static ITutorialScreen ForcedScreen = null;

        public static ObjectSelectionTutorialScreen SpotRectBorderScreen;
        public static ObjectSelectionTutorialScreen SpotRectBorderForceArrowDirectionScreen;
        public static ObjectSelectionTutorialScreen SpotRoundBorderScreen;
        public static ObjectSelectionTutorialScreen NewHeroLevelScreen;
        public static ObjectSelectionTutorialScreen SpotUnborderedScreen;

        public static SolidTutorialScreen ShadedTutorialScreen;
        public static SolidTutorialScreen TransparentSolidBlockedScreen;
        public static SolidTutorialScreen EmptyTutorialScreen;

        public static ObjectSelectionTutorialScreen TransparentObjectBlockedScreen;
        public static ObjectSelectionTutorialScreen TransparentObjectBlockedWithArrowScreen;
        public static ObjectSelectionTutorialScreen AdvisorUnborderedScreen;

        public static DialogTutorialScreen DialogTutorialScreen;
        public static IntroDialogTutorialScreen IntroDialogTutorialScreen;

        static TutorialScreenManager()
        {
            CreateScreens();
        }

        private static void CreateScreens()
        {
            // The flags are, in order, arrow, rect, round, spot and blocked. For example,
            // SpotRoundBorderScreen (true, false, true, true, true) shows the arrow, round effect,
            // spot and blocker, but no rect effect.
            SpotRectBorderScreen = new ObjectSelectionTutorialScreen(true, true, false, true, true);
            
            SpotRectBorderForceArrowDirectionScreen = new ObjectSelectionTutorialScreen(true, true, false, true, true);
            SpotRectBorderForceArrowDirectionScreen.ForceArrowRotation(new UnityEngine.Vector3(0, 0, 180));

            SpotRoundBorderScreen = new ObjectSelectionTutorialScreen(true, false, true, true, true);
            SpotUnborderedScreen = new ObjectSelectionTutorialScreen(true, false, false, true, true);
            NewHeroLevelScreen = new ObjectSelectionTutorialScreen(true, true, false, true, true);
            
            TransparentSolidBlockedScreen = new SolidTutorialScreen(false, true);
            TransparentObjectBlockedScreen = new ObjectSelectionTutorialScreen(false, false, false, false, true);
            TransparentObjectBlockedWithArrowScreen = new ObjectSelectionTutorialScreen(true, true, false, false, true);
            AdvisorUnborderedScreen = new ObjectSelectionTutorialScreen(true, false, false, false, false);

            ShadedTutorialScreen = new SolidTutorialScreen(true, false);
            EmptyTutorialScreen = new SolidTutorialScreen(false, false);

            DialogTutorialScreen = new DialogTutorialScreen();

            IntroDialogTutorialScreen = new IntroDialogTutorialScreen();
        }

        /// <summary>
        /// The screen is recorded even while a forced screen is active, so it appears once the
        /// force is lifted.
        /// </summary>
        public static void Show(ITutorialScreen screen)
        {
            ActiveScreen = screen;

            if (ForcedScreen == null)
                screen.Show();
        }

        /// <summary>
        /// ActiveScreen is left unchanged, so UnlockForceScreen can restore it later.
        /// </summary>
        public static void ForceShow(ITutorialScreen screen)
        {
            ForcedScreen = screen;
            screen.Show();
        }

        /// <summary>
        /// Does nothing if no screen is forced; otherwise it shows the last requested screen again,
        /// if there is one.
        /// </summary>
        public static void UnlockForceScreen()
        {
            if (ForcedScreen == null)
                return;

            ForcedScreen = null;

            if (ActiveScreen != null)
                ActiveScreen.Show();
        }

        /// <summary>
        /// Replaces every screen instance, which drops the positions, targets, actions and forced
        /// arrow rotations that stages had set. Nothing is shown or hidden by this call itself.
        /// </summary>
        public static void ClearActiveScreens()
        {
            ActiveScreen = null;
            ForcedScreen = null;

            CreateScreens();
        }
    }
}
