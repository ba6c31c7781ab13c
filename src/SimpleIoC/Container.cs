using System;
using System.Collections.Generic;
using System.Reflection;

namespace SimpleIoC
{
    /// <summary>
    /// A small container: maps an interface or base type to the class that implements it, and makes
    /// instances with the constructor that fits the given arguments. IoCSetup registers into
    /// Container.Default.
    /// </summary>
    public class Container
    {
        public static readonly Container Default = new Container();

        private readonly Dictionary<Type, Type> _types = new Dictionary<Type, Type>();

        public void Register<TInterface, TImplementation>() where TImplementation : TInterface
        {
            _types[typeof(TInterface)] = typeof(TImplementation);
        }

        /// <summary>
        /// The class registered for T, or null.
        /// </summary>
        public Type ResolveType<T>()
        {
            Type type;
            return _types.TryGetValue(typeof(T), out type) ? type : null;
        }

        /// <summary>
        /// A new instance of the class registered for T, made with the arguments; null when nothing
        /// is registered for T or no constructor fits.
        /// </summary>
        public T Resolve<T>(params object[] parameters) where T : class
        {
            var type = ResolveType<T>();
            if (type == null)
                return null;
            return CreateInstance(type, parameters) as T;
        }

        /// <summary>
        /// A new instance of type made with the first constructor, public or not (SoundManager's is protected), that takes the arguments
        /// (a null fits any reference type; trailing optional parameters take their defaults); null
        /// when type is abstract or no constructor fits.
        /// </summary>
        public static object CreateInstance(Type type, params object[] parameters)
        {
            if (type == null || type.IsAbstract || type.IsInterface)
                return null;
            if (parameters == null)
                parameters = new object[0];

            foreach (var constructor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var arguments = Fit(constructor.GetParameters(), parameters);
                if (arguments != null)
                    return constructor.Invoke(arguments);
            }
            if (parameters.Length == 0 && type.IsValueType)
                return Activator.CreateInstance(type);
            return null;
        }

        private static object[] Fit(ParameterInfo[] infos, object[] parameters)
        {
            if (parameters.Length > infos.Length)
                return null;
            var arguments = new object[infos.Length];
            for (var i = 0; i < infos.Length; i++)
            {
                var parameterType = infos[i].ParameterType;
                if (i >= parameters.Length)
                {
                    if (!infos[i].IsOptional)
                        return null;
                    arguments[i] = infos[i].DefaultValue;
                    continue;
                }
                var value = parameters[i];
                if (value == null)
                {
                    if (parameterType.IsValueType && Nullable.GetUnderlyingType(parameterType) == null)
                        return null;
                }
                else if (!parameterType.IsInstanceOfType(value))
                {
                    return null;
                }
                arguments[i] = value;
            }
            return arguments;
        }
    }
}
