// Stand-in for the EZData data-binding library (its NGUI binding side): how a binding path is
// read on a context. A path is a list of names split by '.'; each name but the last leads to a
// nested context, the last one to a Property, a Collection or a method (a command). A name N is
// looked up as the member NEzVariableContext, NProperty or N, of any access, on the object's type
// and its bases. A binding whose path runs through a VariableContext or a Property binds again
// when that one changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using EZData;

namespace EZDataBinding
{
    internal static class Binder
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public |
                                             BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Type[] NumericTypes =
        {
            typeof(int), typeof(long), typeof(float), typeof(double), typeof(short), typeof(byte),
            typeof(uint), typeof(ulong), typeof(ushort), typeof(sbyte), typeof(decimal)
        };

        public static bool IsNumeric(Type type)
        {
            return NumericTypes.Contains(type);
        }

        public static string FirstName(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            int dot = path.IndexOf('.');
            return (dot < 0 ? path : path.Substring(0, dot)).Trim();
        }

        /// <summary>Whether the object has a member the first name of a path can lead to.</summary>
        public static bool HasMember(object target, string name)
        {
            if (target == null || string.IsNullOrEmpty(name))
                return false;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (var member in t.GetMembers(Members))
                {
                    if (member.Name == name || member.Name == name + "Property" ||
                        member.Name == name + "EzVariableContext")
                        return true;
                }
            }
            return false;
        }

        /// <summary>The last member of the path whose value passes accept, or null.</summary>
        public static object Find(object root, string path, NguiBaseBinding binding, Func<object, bool> accept)
        {
            string last;
            var owner = Owner(root, path, binding, out last);
            if (owner == null)
                return null;
            foreach (var name in new[] { last + "Property", last })
            {
                object value;
                if (TryRead(owner, name, out value) && value != null && accept(value))
                    return value;
            }
            return null;
        }

        /// <summary>A delegate of the method named by the last name of the path, bound to its owner.</summary>
        public static Delegate FindCommand(object root, string path, NguiBaseBinding binding)
        {
            string last;
            var owner = Owner(root, path, binding, out last);
            if (owner == null)
                return null;
            for (var t = owner.GetType(); t != null; t = t.BaseType)
            {
                foreach (var method in t.GetMethods(Members))
                {
                    if (method.Name != last || method.IsGenericMethodDefinition)
                        continue;
                    var types = method.GetParameters().Select(p => p.ParameterType).ToList();
                    types.Add(method.ReturnType);
                    var delegateType = Expression.GetDelegateType(types.ToArray());
                    return Delegate.CreateDelegate(delegateType, owner, method);
                }
            }
            return null;
        }

        /// <summary>Follows every name but the last; the binding watches what it passes through.</summary>
        private static object Owner(object root, string path, NguiBaseBinding binding, out string last)
        {
            last = null;
            if (root == null || string.IsNullOrEmpty(path))
                return null;
            var names = path.Split('.');
            var current = root;
            for (int i = 0; i < names.Length - 1 && current != null; i++)
                current = Step(current, names[i].Trim(), binding);
            last = names[names.Length - 1].Trim();
            return current;
        }

        private static object Step(object current, string name, NguiBaseBinding binding)
        {
            foreach (var candidate in new[] { name + "EzVariableContext", name + "Property", name })
            {
                object value;
                if (!TryRead(current, candidate, out value))
                    continue;
                var variable = value as IVariableContext;
                if (variable != null)
                {
                    if (binding != null)
                        binding.Watch(variable);
                    return variable.BoxedValue;
                }
                var property = value as Property;
                if (property != null)
                {
                    if (binding != null)
                        binding.Watch(property);
                    return property.GetBoxedValue();
                }
                return value;
            }
            return null;
        }

        private static bool TryRead(object target, string name, out object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, Members);
                if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    value = property.GetValue(target, null);
                    return true;
                }
                var field = t.GetField(name, Members);
                if (field != null)
                {
                    value = field.GetValue(target);
                    return true;
                }
            }
            value = null;
            return false;
        }

        /// <summary>How a bound value reads as a flag: false for null, false, 0 and "".</summary>
        public static bool IsTrue(object value)
        {
            if (value == null)
                return false;
            if (value is bool)
                return (bool)value;
            if (value is string)
                return ((string)value).Length > 0;
            if (IsNumeric(value.GetType()))
                return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            return true;
        }

        /// <summary>Text turned into a value of the type; false when it does not read as one.</summary>
        public static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            try
            {
                if (type == typeof(string))
                    value = text;
                else if (type.IsEnum)
                    value = Enum.Parse(type, text, true);
                else
                    value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e)
            {
                if (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException)
                    return false;
                throw;
            }
        }
    }
}
