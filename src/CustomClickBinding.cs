/*
 * Forwards a click to the bound command, passing the serialized integer Parameter as its only
 * argument.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomClickBinding : NguiCommandBinding
{
	public int Parameter;

    public CustomClickBinding()
    {
    }

    private void OnClick()
    {
        if (_command == null)
        {
            return;
        }

        _command.DynamicInvoke(Parameter);
    }
}
