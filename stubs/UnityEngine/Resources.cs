// Plain stand-in for UnityEngine (the Unity engine): Resources.Load. Unity would load prefabs from
// assets; here each is a JSON file, Resources/PATH.json beside the program (see README.md), loaded
// once as an inactive template that Instantiate copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object Load(string path)
        {
            GameObject template;
            if (loaded.TryGetValue(path, out template) && template != null) return template;

            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;

            using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var fields = new List<KeyValuePair<Component, JsonElement>>();
                Engine.building++;
                try
                {
                    template = Build(json.RootElement, null, fields);
                    foreach (var pair in fields) SetFields(pair.Key, pair.Value, template);
                }
                finally
                {
                    Engine.building--;
                }
            }
            loaded[path] = template;
            return template;
        }

        internal static void Reset() { loaded.Clear(); }

        static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> fields)
        {
            var go = new GameObject(e.GetProperty("name").GetString());
            // The loaded template is a real object in the world, kept inactive so that its scripts
            // never wake and Find calls skip it. Unity keeps a loaded prefab out of the scene
            // altogether.
            if (parent == null) go.activeSelfValue = false;
            else go.transform.SetParentLocal(parent);

            JsonElement value;
            if (e.TryGetProperty("tag", out value)) go.tag = value.GetString();
            if (e.TryGetProperty("active", out value)) go.activeSelfValue = value.GetBoolean();
            if (e.TryGetProperty("components", out value))
            {
                foreach (JsonProperty component in value.EnumerateObject())
                {
                    Type type = FindType(component.Name);
                    Component c = type == typeof(Transform) ? go.transform : go.AddComponentUnawake(type);
                    fields.Add(new KeyValuePair<Component, JsonElement>(c, component.Value));
                }
            }
            if (e.TryGetProperty("children", out value))
            {
                foreach (JsonElement child in value.EnumerateArray()) Build(child, go.transform, fields);
            }
            return go;
        }

        static Type FindType(string name)
        {
            Type type;
            if (types.TryGetValue(name, out type)) return type;
            type = AppDomain.CurrentDomain.GetAssemblies().Append(Assembly.Load("Assembly-CSharp"))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            if (type == null) throw new ArgumentException("No component class named " + name);
            return types[name] = type;
        }

        static void SetFields(object target, JsonElement values, GameObject root)
        {
            foreach (JsonProperty property in values.EnumerateObject())
            {
                FieldInfo field = Object.SerializedFields(target.GetType()).FirstOrDefault(f => f.Name == property.Name);
                if (field == null) throw new ArgumentException(target.GetType().Name + " has no serialized field " + property.Name);
                field.SetValue(target, Convert(property.Value, field.FieldType, root));
            }
        }

        // A field of an engine-object type takes the path of an object inside the prefab, else a
        // resource path; an AudioClip takes the name of a blank clip.
        static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type);
            if (type == typeof(AudioClip)) return new AudioClip(v.GetString());
            if (typeof(Object).IsAssignableFrom(type)) return Reference(v.GetString(), type, root);
            if (type.IsArray)
            {
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType(), root), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0], root));
                return list;
            }
            object instance = Activator.CreateInstance(type, true);
            SetFields(instance, v, root);
            return instance;
        }

        static object Reference(string path, Type type, GameObject root)
        {
            GameObject go = root;
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                Transform child = go == null ? null : go.transform.FindChild(part);
                go = child == null ? null : child.gameObject;
            }
            if (go == null) go = Load(path) as GameObject;
            if (go == null || type == typeof(GameObject)) return go;
            return type == typeof(Transform) ? go.transform : go.GetComponent(type);
        }
    }
}
