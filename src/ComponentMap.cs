using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds, once, the components of the given types on the objects under a root, and hands them out
/// by the name of the object that carries them.
/// </summary>
public class ComponentMap
{
    private readonly Dictionary<string, List<Component>> items = new Dictionary<string, List<Component>>();

    public ComponentMap(Transform root, Type[] types)
    {
        this.Collect(root, types);
    }

    /// <summary>
    /// The component of type T on the object of the given name; null when there is none.
    /// </summary>
    public T GetItem<T>(string name) where T : Component
    {
        List<Component> list;
        if (this.items.TryGetValue(name, out list))
        {
            foreach (Component component in list)
            {
                T item = component as T;
                if (item != null)
                {
                    return item;
                }
            }
        }
        return null;
    }

    private void Collect(Transform node, Type[] types)
    {
        foreach (Type type in types)
        {
            Component component = node.GetComponent(type);
            if (component != null)
            {
                List<Component> list;
                if (!this.items.TryGetValue(node.name, out list))
                {
                    list = new List<Component>();
                    this.items.Add(node.name, list);
                }
                list.Add(component);
            }
        }
        foreach (Transform child in node)
        {
            this.Collect(child, types);
        }
    }
}
