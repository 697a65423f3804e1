// Stand-in for Unity's prefab instantiation. A prefab is a view file Resources/<path>.json:
//   { "name", "tag", "active", "components": { "Type": { field: value } }, "children": [ views ] }.
// Instantiating builds the object; a serialized field (public, or [SerializeField]) of a game
// component that the view leaves unset gets a blank child of its type named after the field, a
// [Serializable] class is created and filled the same way, an array takes the count the view gives.
// A component-typed field's value is that child's fields, with optional "components", "children",
// "active" and "tag" keys, or a string: the path of an object of the prefab ("." the root, "a/b"
// a child's child), whose component of that type is taken or added; the children of an object are
// built before its components, so paths may name them. A string value for a type with a string
// constructor constructs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PrefabView
    {
        const int MaxDepth = 8;
        static int _building;
        static GameObject _root;
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        static readonly string[] Reserved = { "components", "children", "active", "tag", "name" };

        internal static bool Building
        {
            get { return _building > 0; }
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Unity's Instantiate copies any object as it stands; this one accepts only a
            // GameObject loaded from a prefab view and throws for anything else. It rebuilds the
            // object from the view file, so changes made to the original after loading are not
            // carried over.
            if (original._viewPath == null)
            {
                throw new ArgumentException("only prefab views can be instantiated: " + original.name);
            }
            JObject view = JObject.Parse(File.ReadAllText(Resources.ViewFile(original._viewPath)));
            GameObject go;
            GameObject outerRoot = _root;
            _building++;
            try
            {
                // The copy is named by the view's name key, else by the original's name, without
                // the "(Clone)" suffix that Unity appends.
                go = Build(view, original.name, null, 0);
            }
            finally
            {
                _building--;
                _root = outerRoot;
            }
            go.transform.SetParent(parent);
            return go;
        }

        public static Type FindType(string name)
        {
            if (!_types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .FirstOrDefault(t => t.FullName == name || t.Name == name);
                _types[name] = type ?? throw new ArgumentException("no type " + name);
            }
            return type;
        }

        static GameObject Build(JObject view, string name, Transform parent, int depth)
        {
            GameObject go = new GameObject((string)view?["name"] ?? name);
            if (parent != null)
            {
                go.transform.SetParent(parent);
            }
            else
            {
                _root = go;
            }
            if (view == null)
            {
                return go;
            }
            go.tag = (string)view["tag"] ?? go.tag;
            go._activeSelf = (bool?)view["active"] ?? true;
            foreach (JObject child in (view["children"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
            {
                Build(child, "GameObject", go.transform, depth + 1);
            }
            foreach (JProperty property in (view["components"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                Type type = FindType(property.Name);
                Component component = type == typeof(Transform) ? go.transform : (go.GetComponent(type) ?? go.AddComponent(type));
                Fill(component, property.Value as JObject, go, depth);
            }
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic ? !field.IsNotSerialized : field.IsDefined(typeof(SerializeField), true);
                    if (serialized && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        static bool IsOwn(Type type)
        {
            return type.Assembly != typeof(PrefabView).Assembly;
        }

        /// <summary>Sets the fields the view gives; for the game's own types, fills the ones it leaves unset.</summary>
        static void Fill(object target, JObject values, GameObject owner, int depth)
        {
            Type type = target.GetType();
            List<FieldInfo> fields = SerializedFields(type).ToList();
            foreach (FieldInfo field in fields)
            {
                JToken token = values?[field.Name];
                if (token != null)
                {
                    field.SetValue(target, Convert(token, field.FieldType, owner, field.Name, depth + 1));
                }
                else if (IsOwn(type) && depth < MaxDepth)
                {
                    object blank = Blank(field.FieldType, field.GetValue(target), owner, field.Name, depth + 1);
                    if (blank != null)
                    {
                        field.SetValue(target, blank);
                    }
                }
            }
            if (values == null)
            {
                return;
            }
            // Unity's prefab data sets serialized fields only. Here a key that is neither a
            // serialized field nor, on a component, a reserved key is written to a settable
            // property of that name, and any other key throws ArgumentException.
            foreach (JProperty property in values.Properties())
            {
                if ((target is Component && Reserved.Contains(property.Name)) || fields.Any(f => f.Name == property.Name))
                {
                    continue;
                }
                PropertyInfo info = type.GetProperty(property.Name);
                if (info == null || !info.CanWrite)
                {
                    throw new ArgumentException(type.Name + " has no field " + property.Name);
                }
                info.SetValue(target, Convert(property.Value, info.PropertyType, owner, property.Name, depth + 1));
            }
        }

        static object Blank(Type type, object current, GameObject owner, string name, int depth)
        {
            // Unity leaves an unassigned object reference null; here a GameObject or component
            // field left unset gets a new empty child named after the field, with that component
            // on it. The empty strings, arrays and lists and the new serializable class instances
            // below match what Unity's serializer gives.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                return Convert(new JObject(), type, owner, name, depth);
            }
            if (type == typeof(string))
            {
                return current ?? "";
            }
            if (current != null)
            {
                return null;
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object instance = Activator.CreateInstance(type);
                Fill(instance, null, owner, depth);
                return instance;
            }
            return null;
        }

        static object Convert(JToken token, Type type, GameObject owner, string name, int depth)
        {
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            if ((type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && token.Type == JTokenType.String)
            {
                GameObject target = _root;
                foreach (string part in ((string)token).Split('/').Where(p => p != "." && p != ""))
                {
                    target = target.transform.Find(part)?.gameObject ?? throw new ArgumentException("no object " + token + " in " + _root.name);
                }
                return type == typeof(GameObject) ? target : type == typeof(Transform) ? target.transform : (target.GetComponent(type) ?? target.AddComponent(type));
            }
            if (token.Type == JTokenType.String && type != typeof(string) && !type.IsEnum && type.GetConstructor(new[] { typeof(string) }) != null)
            {
                return Activator.CreateInstance(type, (string)token);
            }
            if (type == typeof(GameObject))
            {
                return Build(token as JObject, name, owner.transform, depth);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                JObject values = token as JObject;
                GameObject child = Build(values, name, owner.transform, depth);
                Component component = type == typeof(Transform) ? child.transform : (child.GetComponent(type) ?? child.AddComponent(type));
                Fill(component, values, child, depth);
                return component;
            }
            Type element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null && token.Type != JTokenType.String)
            {
                List<object> items = new List<object>();
                if (token.Type == JTokenType.Integer)
                {
                    for (int i = 0; i < (int)token; i++)
                    {
                        items.Add(Blank(element, null, owner, name + i, depth) ?? (element.IsValueType ? Activator.CreateInstance(element) : null));
                    }
                }
                else
                {
                    int i = 0;
                    foreach (JToken item in (JArray)token)
                    {
                        items.Add(Convert(item, element, owner, name + i++, depth));
                    }
                }
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                    {
                        list[i] = items[i];
                    }
                    else
                    {
                        list.Add(items[i]);
                    }
                }
                return list;
            }
            if (type == typeof(Color) && token is JArray rgba)
            {
                return new Color((float)rgba[0], (float)rgba[1], (float)rgba[2], rgba.Count > 3 ? (float)rgba[3] : 1f);
            }
            if (type == typeof(Vector3) && token is JArray xyz)
            {
                return new Vector3((float)xyz[0], (float)xyz[1], xyz.Count > 2 ? (float)xyz[2] : 0f);
            }
            if (type == typeof(Vector2) && token is JArray xy)
            {
                return new Vector2((float)xy[0], (float)xy[1]);
            }
            if (typeof(Object).IsAssignableFrom(type) && token.Type == JTokenType.String)
            {
                return Resources.Load((string)token, type);
            }
            if (token is JObject fields && type.IsClass && type != typeof(string))
            {
                object instance = Activator.CreateInstance(type);
                Fill(instance, fields, owner, depth);
                return instance;
            }
            if (type.IsEnum && token.Type == JTokenType.String)
            {
                return Enum.Parse(type, (string)token);
            }
            return token.ToObject(type);
        }
    }
}
