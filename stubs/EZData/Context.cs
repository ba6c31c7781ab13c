// Stand-in for the EZData data-binding library: Context, the base of every screen model, and
// IContext, what a NguiDataContext binds to. The bindings find a context's members by name
// (see EZDataBinding.Binder): "Name" is read from NameProperty, NameEzVariableContext, Name,
// a collection Name, or a method Name for a command.
using UnityEngine;

namespace EZData
{
    public interface IContext
    {
    }

    public class Context : IContext
    {
        /// <summary>The engine's Object.Destroy, for models that own engine objects.</summary>
        protected static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }

        /// <summary>The engine's Object.Instantiate.</summary>
        protected static Object Instantiate(Object original)
        {
            return Object.Instantiate(original);
        }

        protected static void LogError(string format, params object[] args)
        {
            Debug.LogError(string.Format(format, args));
        }
    }
}
