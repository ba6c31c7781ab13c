// Stand-in for the EZData data-binding library: Property<T>, a value that raises OnChange once
// each time it is set to a different value, and Property, its untyped base that bindings keep.
using System;
using System.Collections.Generic;

namespace EZData
{
    /// <summary>The handler a property's OnChange takes.</summary>
    public delegate void NotifyPropertyChanged();

    public abstract class Property
    {
        public event NotifyPropertyChanged OnChange;

        /// <summary>The type of the value the property holds.</summary>
        public abstract Type ValueType { get; }

        internal abstract object GetBoxedValue();

        internal abstract void SetBoxedValue(object value);

        protected void RaiseOnChange()
        {
            var handler = OnChange;
            if (handler != null)
                handler();
        }
    }

    public class Property<T> : Property
    {
        private static readonly EqualityComparer<T> Comparer = EqualityComparer<T>.Default;

        private T _value;

        public Property()
        {
        }

        public Property(T value)
        {
            _value = value;
        }

        public T Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        public override Type ValueType
        {
            get { return typeof(T); }
        }

        public T GetValue()
        {
            return _value;
        }

        /// <summary>Stores the value; OnChange is raised only when it differs from the old one.</summary>
        public void SetValue(T value)
        {
            if (Comparer.Equals(_value, value))
                return;
            _value = value;
            RaiseOnChange();
        }

        internal override object GetBoxedValue()
        {
            return _value;
        }

        internal override void SetBoxedValue(object value)
        {
            SetValue(value == null ? default(T) : (T)value);
        }
    }
}
