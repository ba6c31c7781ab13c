/*
 * Button that announces upcoming engineering works with a countdown, then switches to offering a
 * gift while the gift window is open. Server events only record state: an alert stores the start
 * time and sets alert mode, and a gift event stores the gift data. A once-a-second coroutine,
 * started on game start and stopped on game stop, turns that state into mode, text and visibility.
 * Clicking opens the dialog and, in gift mode, sends the claim.
 */
using System;
using System.Collections;
using System.Linq;
using Data;
using EZData;
using UnityEngine;

public class EngineeringWorksButton : DynamicControl {
    private Coroutine _coroutine;
    private EngineeringWorksGiftData _engineeringWorksGiftData;
    private double _engineeringWorksAlertTime;

    public Property<string> TimeTextProperty {
        get { return _privateTimeTextProperty; }
    }
    private readonly Property<string> _privateTimeTextProperty = new Property<string>();

    public string TimeText {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    public Property<bool> GiftModeProperty {
        get { return _privateGiftModeProperty; }
    }
    private readonly Property<bool> _privateGiftModeProperty = new Property<bool>();

    public bool GiftMode {
        get { return GiftModeProperty.GetValue(); }
        set { GiftModeProperty.SetValue(value); }
    }

    public Property<bool> AlertModeProperty {
        get { return _privateAlertModeProperty; }
    }
    private readonly Property<bool> _privateAlertModeProperty = new Property<bool>();

    public bool AlertMode {
        get { return AlertModeProperty.GetValue(); }
        set { AlertModeProperty.SetValue(value); }
    }

    public Property<bool> ButtonVisibleProperty {
        get { return _privateButtonVisibleProperty; }
    }
    private readonly Property<bool> _privateButtonVisibleProperty = new Property<bool>();

    public bool ButtonVisible {
        get { return ButtonVisibleProperty.GetValue(); }
        set { ButtonVisibleProperty.SetValue(value); }
    }

    public void Init() {
        Core.Game.GameStarted += StartUpdateCoroutine;
        Core.Game.GameStopped += StopUpdateCoroutine;

        Core.Server.Game.EngineeringWorksGiftAdded += EngineeringWorksGiftAddedHandler;
        Core.Server.Game.EngineeringWorksAlert += EngineeringWorksAlertHandler;
    }

    public void OpenEngineeringWorksDialog() {
        var data = new PanelData();
        // Alert mode is checked first, so when both flags are set the dialog receives only the
        // alert time.
        if (AlertMode) {
            data.Set("alert_time", Helper.UnixTimeToLocal((uint)_engineeringWorksAlertTime));
        } else if (GiftMode) {
            // The gift data goes into the panel data before the field is cleared below, so the
            // dialog still receives it after the claim is sent and the button is hidden.
            data.Set("gift_data", _engineeringWorksGiftData);
            Core.Server.Game.SendEngineeringWorksGiftClaim(_engineeringWorksGiftData.TimerId);
            GiftMode = false;
            ButtonVisible = false;
            _engineeringWorksGiftData = null;
        }

        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<EngineeringWorksDialog>(), data);
    }

    private void EngineeringWorksAlertHandler(EngineeringWorksData data) {
        // Stored as an absolute server time, so UpdateData can count down without further events.
        // An alert also drops any pending gift.
        _engineeringWorksAlertTime = Core.Game.ServerTime + data.SecondsToStart;
        AlertMode = true;
        GiftMode = false;
        ButtonVisible = false;
        _engineeringWorksGiftData = null;
    }

    private void EngineeringWorksGiftAddedHandler(EngineeringWorksGiftData data) {
        _engineeringWorksGiftData = data;
    }

    private void StartUpdateCoroutine() {
        // This guard stops a repeated GameStarted from starting a second loop.
        if (_coroutine == null) {
            _coroutine = Core.Game.StartCoroutine(UpdateCoroutine());
        }
    }

    private void StopUpdateCoroutine() {
        if (_coroutine != null) {
            Core.Game.StopCoroutine(_coroutine);
        }
        _coroutine = null;
        GiftMode = false;
        AlertMode = false;
        ButtonVisible = false;
        _engineeringWorksGiftData = null;
    }

    private IEnumerator UpdateCoroutine() {
        while (true) {
            UpdateData();
            yield return new WaitForSeconds(1f);
        }
    }

    private void UpdateData() {
        var time = Helper.UnixTimeToLocal((uint)Core.Game.ServerTime);
        if (AlertMode) {
            ButtonVisible = true;
            
            // Clamped at 0. With an alert time of 1600 and a server time of 1000, the text shows
            // 600 seconds, and after 1600 it stays at 0.
            TimeText = Math.Max(0, _engineeringWorksAlertTime - Core.Game.ServerTime).SecondsToString();
        }
        if (_engineeringWorksGiftData != null) {
            // The gift window runs from TimeToStart to TimeToStart plus Duration seconds, compared
            // with local time derived from the server clock. Past the end the gift is dropped, and
            // inside the window gift mode replaces alert mode. Because the alert block runs first,
            // the tick that enters gift mode has already set visibility and the countdown text.
            if (_engineeringWorksGiftData.TimeToStart.AddSeconds(_engineeringWorksGiftData.Duration).CompareTo(time) < 0) {
                GiftMode = false;
                ButtonVisible = false;
                _engineeringWorksGiftData = null;
            }
            else if(_engineeringWorksGiftData.TimeToStart.CompareTo(time) < 0) {
                AlertMode = false;
                GiftMode = true;
                ButtonVisible = true;
            }
        }

        // Checked last, so an active tutorial hides the button whatever mode is set.
        if (TutorialManager.Instance.IsTutorialActive) {
            ButtonVisible = false;
        }
    }
}
