// Stand-in for the Unity engine (see README): Object.Instantiate. A GameObject is cloned with its
// children and components; each component's values are copied as Unity's serialization copies
// them, references to objects inside the cloned hierarchy go to their clones, and then the clones
// awake through the normal lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloning
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;

        /// <summary>Under a parent the clone keeps the original's local pose, else its world pose.</summary>
        internal static Object Instantiate(Object original, Transform parent = null)
        {
            var component = original as Component;
            var root = original as GameObject ?? (component != null ? component.gameObject : null);
            if (root == null)
            {
                var copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(root, map);
            clone.name = root.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            else
            {
                clone.transform.localPosition = root.transform.position;
                clone.transform.localRotation = root.transform.rotation;
                clone.transform.localScale = root.transform.lossyScale;
            }
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, map);
            foreach (var g in GameObject.Descendants(clone).ToList())
                foreach (var c in g.components.ToList())
                    Engine.ComponentAdded(c);
            return component != null ? map[component] : clone;
        }

        /// <summary>The objects and components, unawoken, with names, tags, layers, activity and
        /// local poses; the map gets each original and its clone.</summary>
        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name) { layer = original.layer, tag = original.tag };
            map[original] = clone;
            if (!original.activeSelf) clone.SetActive(false);
            var transform = original.transform;
            if (transform.GetType() != typeof(Transform))
            {
                clone.components.Clear();
                clone.CreateComponent(transform.GetType());
            }
            map[transform] = clone.transform;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            foreach (var c in original.components.Skip(1).Where(c => !c.isDestroyed))
                map[c] = clone.CreateComponent(c.GetType());
            foreach (Transform child in transform)
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        /// <summary>Serialized strings, arrays and lists left null start empty, as Unity's
        /// serialization makes them.</summary>
        internal static void FillSerializedDefaults(Object target)
        {
            for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(InstanceFields))
                {
                    if (f.IsInitOnly || !IsSerialized(f) || f.GetValue(target) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(target, string.Empty);
                    else if (f.FieldType.IsArray) f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(f.FieldType));
                }
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            var behaviour = from as Behaviour;
            if (behaviour != null) ((Behaviour)to).enabled = behaviour.enabled;
            for (var t = from.GetType(); t != null && !IsBookkeeping(t); t = t.BaseType)
            {
                var engineType = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(InstanceFields))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (!engineType && !IsSerialized(f)) continue;
                    object value;
                    if (TryCopy(f.GetValue(from), map, 0, out value)) f.SetValue(to, value);
                    else if (engineType) f.SetValue(to, f.GetValue(from));
                }
            }
        }

        /// <summary>The base classes whose state is the object model's own.</summary>
        static bool IsBookkeeping(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        /// <summary>As Unity: public or [SerializeField], and not [NonSerialized].</summary>
        static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        /// <summary>A copy as Unity's serialization makes it: objects (remapped into the clone),
        /// plain values and strings as they are, arrays and lists as new ones, [Serializable]
        /// classes of the game as copies; false for what Unity does not serialize.</summary>
        static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            // Any struct is copied whole, with its private and [NonSerialized] fields too, whether
            // or not it is [Serializable]. Unity's serialization copies only the serialized fields
            // of [Serializable] structs.
            if (value == null || value is string || value.GetType().IsValueType) return true;
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped)) copy = mapped;
                return true;
            }
            if (depth >= MaxDepth) return false;
            var type = value.GetType();
            if (type.IsArray)
            {
                var array = (Array)value;
                var result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    object element;
                    if (!TryCopy(array.GetValue(i), map, depth + 1, out element)) return false;
                    result.SetValue(element, i);
                }
                copy = result;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var result = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    object element;
                    if (!TryCopy(item, map, depth + 1, out element)) return false;
                    result.Add(element);
                }
                copy = result;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(type)) return false;
            var clone = CopyOf(value);
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(InstanceFields).Where(f => !f.IsInitOnly && !f.IsLiteral && IsSerialized(f)))
                {
                    object fieldCopy;
                    if (TryCopy(f.GetValue(value), map, depth + 1, out fieldCopy)) f.SetValue(clone, fieldCopy);
                }
            copy = clone;
            return true;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CopyOf(object value) { return memberwiseClone.Invoke(value, null); }
    }
}
