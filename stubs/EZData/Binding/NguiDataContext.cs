// Stand-in for the EZData data-binding library (its NGUI binding side): NguiDataContext, the
// component that gives the bindings below it in the hierarchy a context to read paths on.
using System;
using EZData;
using EZDataBinding;
using UnityEngine;

public class NguiDataContext : MonoBehaviour
{
    protected IContext _context;

    public IContext Context
    {
        get { return _context; }
    }

    /// <summary>The Property of that value type at the path, or null.</summary>
    public Property<T> FindProperty<T>(string path, NguiBaseBinding binding)
    {
        return FindProperty(path, binding) as Property<T>;
    }

    /// <summary>The Property at the path, whatever its value type, or null.</summary>
    public Property FindProperty(string path, NguiBaseBinding binding)
    {
        return Binder.Find(_context, path, binding, value => value is Property) as Property;
    }

    public Collection FindCollection(string path, NguiBaseBinding binding)
    {
        return Binder.Find(_context, path, binding, value => value is Collection) as Collection;
    }

    /// <summary>The method at the path as a delegate of its own signature, or null.</summary>
    public Delegate FindCommand(string path, NguiBaseBinding binding)
    {
        return Binder.FindCommand(_context, path, binding);
    }
}
