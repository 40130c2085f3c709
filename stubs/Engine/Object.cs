// Stand-in for UnityEngine.Object: names, "null" once destroyed, Instantiate, Destroy and the finders.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object compares equal to null and converts to false, as scripts expect.
        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            // The flag goes on the owner even when it has a parent; Unity only keeps root
            // GameObjects and warns for the rest.
            GameObject owner = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (owner != null) owner.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        // Objects on active scene objects (not prefabs), in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in EngineHost.SceneObjects())
            {
                if (!gameObject.activeInHierarchy) continue;
                if (gameObject is T) found.Add((T)(Object)gameObject);
                foreach (Component component in gameObject.components) if (component is T) found.Add((T)(Object)component);
            }
            return found.ToArray();
        }

        // The clone of a whole hierarchy, its references inside the hierarchy pointing at the copies.
        static Object Clone(Object original, Transform parent, bool worldPositionStays, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source == null)
            {
                // A shallow memberwise copy, so reference fields stay shared with the original;
                // Unity's Instantiate copies the serialized data instead.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> components = new List<Component>();
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            GameObject root = CopyTree(source, map, components, scripts);
            root.name = source.name + "(Clone)";
            // A prefab's root clone is made active even if the prefab was saved inactive; Unity
            // keeps the prefab's active state.
            if (source.isPrefab) root.activeSelf = true;
            foreach (Component component in components) CopyFields(component, (Component)map[component], map);

            Transform transform = root.transform;
            if (place)
            {
                transform.SetParent(parent, false);
                transform.position = position;
                transform.rotation = rotation;
            }
            else
            {
                if (parent == null || worldPositionStays)
                {
                    transform.position = source.transform.position;
                    transform.eulerAngles = source.transform.eulerAngles;
                }
                transform.SetParent(parent, worldPositionStays);
            }
            EngineHost.StartScripts(scripts, root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<Component> components, List<MonoBehaviour> scripts)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            source.transform.CopyTo(copy.transform);
            for (int i = 1; i < source.components.Count; i++)
            {
                Component component = source.components[i];
                Component clone = (Component)System.Activator.CreateInstance(component.GetType(), true);
                if (clone is Behaviour) ((Behaviour)clone).isEnabled = ((Behaviour)component).isEnabled;
                if (clone is MonoBehaviour)
                {
                    ((MonoBehaviour)clone).pending = true;
                    scripts.Add((MonoBehaviour)clone);
                }
                copy.Attach(clone);
                map[component] = clone;
                components.Add(component);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, components, scripts);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static readonly HashSet<System.Type> engineBases = new HashSet<System.Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform)
        };

        // The fields the engine would keep: of the game's scripts the public and [SerializeField] ones that it can
        // store; of the stand-ins' own components every field.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (System.Type type = from.GetType(); !engineBases.Contains(type); type = type.BaseType)
            {
                bool standIn = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!standIn && !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))) continue;
                    if (!standIn && (field.IsInitOnly || field.IsNotSerialized || !Stored(field.FieldType))) continue;
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        static bool Stored(System.Type type)
        {
            // Nested arrays and lists, such as int[][] or List<int[]>, count as stored here,
            // though Unity does not serialize nested collections.
            if (type.IsArray) return type.GetArrayRank() == 1 && Stored(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Stored(type.GetGenericArguments()[0]);
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.Assembly == typeof(Object).Assembly) return type.IsValueType || (type.Namespace ?? "").StartsWith("UnityEngine");
            return type.Assembly != typeof(object).Assembly && type.IsSerializable && !typeof(System.Delegate).IsAssignableFrom(type);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // Nulls and structs pass through unchanged: a null [Serializable] class field stays
            // null, where Unity gives a new instance, and object references inside a struct are
            // not redirected to the copies.
            if (value == null || value is string || value is System.Delegate || value.GetType().IsValueType) return value;
            object clone;
            if (map.TryGetValue(value, out clone)) return clone;
            if (value is Object) return value;
            System.Type type = value.GetType();
            System.Array array = value as System.Array;
            if (array != null)
            {
                System.Array copy = System.Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)System.Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.Assembly == typeof(object).Assembly) return value;
            // A plain data object (a stand-in's event, a game's [Serializable] class): a copy of its own.
            object duplicate = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            // Recording the duplicate makes two fields that share one plain object share its copy
            // too; Unity's default serialization gives each field its own copy.
            map[value] = duplicate;
            for (System.Type level = type; level != null && level != typeof(object); level = level.BaseType)
            {
                // Every field of a plain object is copied, private and [NonSerialized] ones
                // included, not only those Unity would serialize.
                foreach (FieldInfo field in level.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(duplicate, CopyValue(field.GetValue(value), map));
            }
            return duplicate;
        }
    }
}
