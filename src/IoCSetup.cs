/*
 * Resolves instances and types by looking first in a name-keyed table of types from the assembly
 * that holds Core, then in SimpleIoC's default container. Every public entry calls Setup first,
 * and Setup fills the table and registers a default list box implementation only once per process.
 * ResolveByName turns an interface name such as "UI.IFoo" into "UI.Foo" so that an implementing
 * class can be found in the table by name.
 */
using System;
using System.Collections.Generic;

public class IoCSetup {
    static bool _inited;
    static readonly Dictionary<string, Type> _veltelixTypes = new Dictionary<string, Type>();

    public static T Resolve<T>(params object[] parameters) where T:class {
        var sign = typeof(T);
        return ResolveByName<T>(sign.FullName, parameters);
    }

    /// <summary>
    /// Lookup order: a matching Veltelix type, then the concrete T itself, then the container
    /// default, and lastly a direct instance of T. Interfaces with no implementation give null
    /// after a warning.
    /// </summary>
    public static T ResolveByName<T>(string typeName, params object[] parameters)where T : class {
        Setup();
        // A null params array becomes a one-element array holding null, so the container sees a
        // single null argument rather than none.
        if (parameters == null)
            parameters = new object[] { null };
        Type itemType = typeof(T);
        if (itemType.IsInterface && typeName.Substring(typeName.LastIndexOf('.') + 1).StartsWith("I")) {
            if (!typeName.Contains(".")) {
                typeName = typeName.Substring(1);
            } else {
                string[] splitted = typeName.Split('.');
                splitted[splitted.Length - 1] = splitted[splitted.Length - 1].Substring(1);
                typeName = string.Join(".", splitted);
            }
        }
        Type t;
        if (_veltelixTypes.TryGetValue(typeName, out t)) {
            // A table hit that does not implement T falls through to the container default instead
            // of throwing.
            if (typeof(T).IsAssignableFrom(t)) {
                T result = (T)SimpleIoC.Container.CreateInstance(t, parameters);
                if (result == null)
                    throw new Exception(string.Format("Type {0} doesn't have appropriate constructor", t.FullName));
                return result;
            } 
        } else if (!itemType.IsInterface && !itemType.IsAbstract) {
            T result = (T)SimpleIoC.Container.CreateInstance(itemType, parameters);
            if (result != null) return result;
        }
        T result1 = SimpleIoC.Container.Default.Resolve<T>(parameters);
        if (result1 == null) {
            CoreBase.LogWarning("Type '{0}' doesn't have implementation", typeof(T).ToString());
            if (itemType.IsInterface)
                return null;
        }
        // Reached only for non-interface T, so abstract classes are still handed to CreateInstance
        // here.
        if (result1 == null) {
            result1 = (T)SimpleIoC.Container.CreateInstance(typeof(T), parameters);
        }
        return result1;
    }

    public static System.Type ResolveType<T>() where T : class {
        Setup();

        Type t = typeof(T);
        var typeName = t.FullName;
        Type o;
        // Interfaces skip the table and rely only on the container; a concrete T with nothing
        // registered resolves to itself.
        if (!t.IsInterface && _veltelixTypes.TryGetValue(typeName, out o) && typeof(T).IsAssignableFrom(o))
            return o;
        var result = SimpleIoC.Container.Default.ResolveType<T>();
        if (!t.IsInterface && result == null)
            result = t;
        return result;
    }

    public static void Setup() {
        // The flag is set before the work, so a nested Setup call made while the table is being
        // filled returns at once.
        if (_inited)
            return;
        _inited = true;
        PrepareTypeList();
        SetupDynamicControls();
    }

    static void PrepareTypeList() {
        var coreAssembly = System.Reflection.Assembly.GetAssembly(typeof(Core));
        var types = coreAssembly.GetTypes();

        foreach (var t in types) {
            string nameForDictionary;
            // Keys are the names with "Veltelix." removed, e.g. "Veltelix.UI.Foo" is stored
            // under "UI.Foo". A later type with the same key replaces an earlier one.
            if (t.Namespace == "Veltelix") {
                nameForDictionary = t.Name;
            } else if (t.Namespace != null && t.Namespace.StartsWith("Veltelix.")) { // strip the namespace
                nameForDictionary = t.FullName.Substring("Veltelix.".Length);
            } else {
                continue;
            }
            _veltelixTypes[nameForDictionary] = t;
        }
    }

    static void SetupDynamicControls() {
        var i = SimpleIoC.Container.Default;
        i.Register<IAllianceListBox, HorizontalListBox>();
    }
}
