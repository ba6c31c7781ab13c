// Stand-in for the EZData data-binding library: VariableContext<T>, a slot holding a nested
// context that can be swapped. A binding whose path runs through it ("NameEzVariableContext")
// binds again when the slot gets another context.
using System;
using System.Collections.Generic;

namespace EZData
{
    internal interface IVariableContext
    {
        object BoxedValue { get; }

        event Action OnChange;
    }

    public class VariableContext<T> : IVariableContext
    {
        private T _value;

        public VariableContext()
        {
        }

        public VariableContext(T value)
        {
            _value = value;
        }

        public event Action OnChange;

        public T Value
        {
            get { return _value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                    return;
                _value = value;
                var handler = OnChange;
                if (handler != null)
                    handler();
            }
        }

        object IVariableContext.BoxedValue
        {
            get { return _value; }
        }
    }
}
