// Stand-in for Behavior Designer's runtime: the reader of a tree serialised as JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Reads a tree: {"Group": n, "StartWhenEnabled": b, "RootTask": task}, where a task is
    /// {"Type": full class name, "Children": [tasks], and a value for each field set}; an enum's value
    /// is its name, a list's an array.
    /// </summary>
    public static class TaskSerialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Load(string json, out int group, out bool startWhenEnabled, out Task rootTask)
        {
            var data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
            object value;
            group = data.TryGetValue("Group", out value) ? Convert.ToInt32(value) : 0;
            startWhenEnabled = data.TryGetValue("StartWhenEnabled", out value) && (bool)value;
            rootTask = data.TryGetValue("RootTask", out value) ? LoadTask((Dictionary<string, object>)value) : null;
        }

        static Task LoadTask(Dictionary<string, object> data)
        {
            var typeName = (string)data["Type"];
            Type type = null;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = type ?? assembly.GetType(typeName);
            }
            if (type == null)
            {
                throw new ArgumentException("no task class " + typeName);
            }
            var task = (Task)Activator.CreateInstance(type, true);
            foreach (var pair in data)
            {
                if (pair.Key == "Type")
                {
                    continue;
                }
                if (pair.Key == "Children")
                {
                    foreach (Dictionary<string, object> child in (List<object>)pair.Value)
                    {
                        ((Composite)task).children.Add(LoadTask(child));
                    }
                    continue;
                }
                FieldInfo field = null;
                for (var t = type; field == null && t != null; t = t.BaseType)
                {
                    field = t.GetField(pair.Key, Fields);
                }
                if (field == null)
                {
                    throw new ArgumentException(typeName + " has no field " + pair.Key);
                }
                field.SetValue(task, Value(pair.Value, field.FieldType));
            }
            return task;
        }

        static object Value(object value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, (string)value);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (List<object>)value)
                {
                    list.Add(Value(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            // Only enums, List<T> and values that Convert.ChangeType can convert are read here. A
            // field of another type, such as a Vector3, a shared variable or an object reference,
            // throws. Behavior Designer's own deserializer restores those.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
