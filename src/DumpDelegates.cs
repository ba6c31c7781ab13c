/*
 * Debug component that lists every delegate reachable from a target object. OnGUI shows a Dump
 * button and a scrollable result while Target is set. Dump walks the object graph by reflection:
 * delegate fields report their invocation list, and other reference-type field values are visited
 * recursively. A static set of visited objects stops cycles and repeats; it is cleared before and
 * after each dump. Each object's own delegate block is also written to the Unity log.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


public class DumpDelegates : MonoBehaviour
{
    public MonoBehaviour Target;

    protected string _result = string.Empty;
    protected Vector2 _scrollPos = Vector2.zero;

    public void OnGUI()
    {
        if (Target == null)
            return;

        if (GUILayout.Button("Dump"))
        {
            _result = Dump(Target);
            // The scroll is reset so a new result starts at the top.
            _scrollPos = Vector2.zero;
        }

        _scrollPos = GUILayout.BeginScrollView(_scrollPos);

        GUILayout.Label(_result);

        GUILayout.EndScrollView();
    }

    /// <summary>
    /// Static and shared by all calls; a dump that starts while another is running would clear it.
    /// </summary>
    private static HashSet<object> processed = new HashSet<object>();

    public static string Dump(object Target)
    {
        processed.Clear();
        string result = DumpInternal(Target);
        processed.Clear();
        return result;
    }

    private static string DumpInternal(object Target)
    {
        // Marked before its fields are read, so a field that points back to this object is
        // skipped.
        processed.Add(Target);

        string result = string.Empty;

        var eventType = Target.GetType();
        var loopAdditive = string.Empty;

        HashSet<FieldInfo> fieldInfos = new HashSet<FieldInfo>();
        {
            var type = eventType;
            while (!type.Equals(typeof(object)) && type != null)
            {
                // DeclaredOnly together with walking BaseType finds each field once per declaring
                // class, static fields included.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly | BindingFlags.Instance))
                {
                    // Primitives, structs, strings and arrays of these hold no delegates and are
                    // skipped.
                    if (field.FieldType.IsPrimitive)
                        continue;
                    if (field.FieldType.IsValueType)
                        continue;
                    if (field.FieldType.Equals(typeof(string)))
                        continue;

                    if (field.FieldType.IsArray)
                    {
                        var elementType = field.FieldType.GetElementType();
                        if (elementType.IsPrimitive)
                            continue;
                        if (elementType.IsValueType)
                            continue;
                        if (elementType.Equals(typeof(string)))
                            continue;
                    }

                    fieldInfos.Add(field);
                }
                type = type.BaseType;
            }
        }

        foreach (FieldInfo fi in fieldInfos)
        {
            var fieldValue = fi.GetValue(Target);

            // A null field value is added once, and later null values stop here.
            if (processed.Contains(fieldValue))
                continue;
            processed.Add(fieldValue);

            if (fieldValue is System.Delegate)
            {
                System.Delegate[] delegates = (fieldValue as System.Delegate).GetInvocationList();

                if (delegates.Length == 0)
                    continue;

                // Header line such as "Game.Panel::Clicked (2):" followed by one line per handler.
                result += eventType.FullName + "::" + fi.Name + " (" + delegates.Length + "):" + System.Environment.NewLine;

                foreach (System.Delegate del in delegates)
                {
                    if (del == null)
                    {
                        Debug.LogWarning("Something stange:" + fi.DeclaringType.FullName + "::" + fi.Name);
                        continue;
                    }

                    // A static handler has no target, so its method's declaring type is shown
                    // instead.
                    result += "\t+" + (del.Target == null ? del.Method.DeclaringType.FullName : del.Target.GetType().FullName) + "::" + (del.Method == null ? "null" : del.Method.Name) + System.Environment.NewLine;
                }
            }
            else if (fieldValue != null)
                loopAdditive += DumpInternal(fieldValue);
        }

        // Only this object's own delegate block is logged; nested objects log their own blocks
        // during recursion.
        if (!string.IsNullOrEmpty(result))
            Debug.Log(result);

        // Own delegates come first, then the results of the nested objects.
        result += loopAdditive;
        
        return result;
    }

}
