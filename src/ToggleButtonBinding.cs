/*
 * Links a ToggleButton to a data context. A bool property at StatePath drives the button's state,
 * and a command at StateChangedPath is invoked with the new state when the user flips the button.
 * Start hooks the button before base.Start and then copies the current property value into it.
 * Model updates call SetState without raising StateChanged, so they never feed back into the
 * command.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToggleButtonBinding : NguiBaseBinding
{
    private ToggleButton _button;

    public string StatePath;
    public string StateChangedPath;

    private EZData.Property<bool> _property;
    protected Delegate _command;

    #region Overrides of NguiBinding

    public override IList<string> ReferencedPaths
    {
        get
        {
            return new List<string>(){StatePath, StateChangedPath};
        }
    }

    public override void Start()
    {
        _button = GetComponent<ToggleButton>();
        // Without the component nothing is subscribed and base.Start is skipped.
        if (!_button)
        {
            CoreBase.LogWarning("Failed to find ToggleButton component: {0}", this);
            return;
        }

        _button.StateChanged += StateChangedHandler;

        base.Start();

        // Copies the bound value now, so the button shows the data rather than the off state set
        // in Awake.
        OnChangeHandler();
    }

    protected override void Unbind()
    {
        base.Unbind();
        _command = null;

        if (_property != null)
        {
            _property.OnChange -= OnChangeHandler;
        }
    }

    protected override void Bind()
    {
        base.Bind();

        NguiDataContext temp = GetContext(StatePath);
        if (temp != null)
        {
            EZData.Property property;
            // A found property that is not a Property<bool> makes _property null, so no state is
            // bound.
            TryFindProperty<bool>(temp, StatePath, out property);
            if (property != null)
            {
                _property = property as EZData.Property<bool>;
            }

            if (_property != null)
            {
                _property.OnChange += OnChangeHandler;
            }
        }

        temp = GetContext(StateChangedPath);
        if (temp != null)
        {
            _command = temp.FindCommand(StateChangedPath, this);
        }
    }

    #endregion

    #region Event handlers
    void StateChangedHandler(bool isOn)
    {
        if (_command != null)
        {
            // The command is invoked through reflection, with the new state as its only argument.
            _command.DynamicInvoke(isOn);
        }
    }

    protected void OnChangeHandler()
    {
        if (!_button || _property == null)
        {
            return;
        }

        // fireEvent stays false, so this update does not call the command back.
        _button.SetState(_property.GetValue());
    }
    #endregion
}
