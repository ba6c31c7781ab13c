// Stand-in for the Unity engine: the exception for a component that is not there.
using System;

namespace UnityEngine
{
    public class MissingComponentException : Exception
    {
        public MissingComponentException() { }

        public MissingComponentException(string message) : base(message) { }
    }
}
