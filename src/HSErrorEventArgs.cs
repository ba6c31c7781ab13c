/*
 * Event arguments that carry a single error message text to their handlers.
 */
using System;
using UnityEngine;

public class HSErrorEventArgs : EventArgs 
{
    public HSErrorEventArgs(string msg)
    {
        Message = msg;
    }

    public string Message { get; private set; }
}
