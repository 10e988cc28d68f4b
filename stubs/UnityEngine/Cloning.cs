// Stand-in for the engine's serialization as far as scripts see it: Instantiate copies an object tree with
// the serialized field values of its components (references inside the tree point at the copies), scene
// loading sets serialized fields by name, and unset references can be filled with blank placeholders.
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
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Engine.Suspend();
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                Transform t = copy.transform, s = source.transform;
                if (parent != null)
                {
                    t.parentTransform = parent;
                    parent.children.Add(t);
                }
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (parent == null || worldSpace)
                {
                    t.position = s.position;
                    t.rotation = s.rotation;
                    t.localScale = parent == null ? s.lossyScale : Transform.Divide(s.lossyScale, parent.lossyScale);
                }
            }
            finally { Engine.Resume(); }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeFlag = source.activeFlag };
            if (source.transform is RectTransform) go.transform.BecomeRect();
            go.transform.CopyLocal(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = go;
                go.components.Add(made);
                Engine.ComponentAdded(made);
                map[c] = made;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        internal static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(InstanceFields))
                    if (t.Assembly == engine ? !NotSerialized(f) : IsSerialized(f)) yield return f;
        }

        static bool NotSerialized(FieldInfo f) => f.IsDefined(typeof(NonSerializedAttribute), false);

        static bool Serializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        internal static bool IsSerialized(FieldInfo f)
            => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !NotSerialized(f) && !f.IsInitOnly && !f.IsLiteral
               && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
            => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
               || (t.IsValueType && t.Assembly == engine)
               || (Serializable(t) && !t.IsAbstract && !t.IsGenericType && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t));

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (var f in CopiedFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, 0));
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
            to.OnCloned(from);
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Copy(item, map, depth));
                    return newList;
            }
            Type t = value.GetType();
            // Past ten levels of nesting, the same instance is returned, so original and copy
            // share it, whereas Unity copies serializable classes by value.
            if (t.IsPrimitive || t.IsEnum || t.Assembly == engine || !Serializable(t) || depth > 10) return value;
            object made = t.IsValueType ? value : Activator.CreateInstance(t, true);
            foreach (var f in AllFields(t).Where(IsSerialized)) f.SetValue(made, Copy(f.GetValue(value), map, depth + 1));
            return made;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(InstanceFields)) yield return f;
        }

        // ---------- fields by name (scene loading) ----------

        static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                // Properties are matched as well as fields, though Unity's scene data only sets
                // serialized fields.
                MemberInfo m = (MemberInfo)t.GetField(name, InstanceFields)
                    ?? t.GetProperty(name, InstanceFields);
                if (m != null) return m;
            }
            // An unknown name throws here, where Unity quietly ignores data for fields a script
            // does not have.
            throw new MissingFieldException(type.FullName, name);
        }

        internal static void SetField(object target, string fieldName, object value)
        {
            MemberInfo m = FindMember(target.GetType(), fieldName);
            if (m is FieldInfo f) f.SetValue(target, Convert(value, f.FieldType));
            else ((PropertyInfo)m).SetValue(target, Convert(value, ((PropertyInfo)m).PropertyType));
        }

        internal static object GetField(object target, string fieldName)
        {
            MemberInfo m = FindMember(target.GetType(), fieldName);
            return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
            if (value is IEnumerable items && !(value is string))
            {
                Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
                if (element != null)
                {
                    var converted = items.Cast<object>().Select(v => Convert(v, element)).ToArray();
                    var arr = Array.CreateInstance(element, converted.Length);
                    for (int i = 0; i < converted.Length; i++) arr.SetValue(converted[i], i);
                    return type.IsArray ? arr : Activator.CreateInstance(type, arr);
                }
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        // ---------- placeholders ----------

        static readonly Dictionary<Type, Type> concreteFor = new Dictionary<Type, Type>
        {
            { typeof(Renderer), typeof(SpriteRenderer) },
            { typeof(Collider2D), typeof(BoxCollider2D) },
            { typeof(UI.Graphic), typeof(UI.Image) },
            { typeof(UI.MaskableGraphic), typeof(UI.Image) },
            { typeof(UI.Selectable), typeof(UI.Button) },
        };

        // The type to add for a field or requirement naming a base type: the engine's usual one, else the first
        // concrete subclass (by name) in the type's assembly.
        internal static Type ConcreteType(Type type)
        {
            if (concreteFor.TryGetValue(type, out var c)) return c;
            if (!type.IsAbstract) return type;
            return type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t)).OrderBy(t => t.FullName).FirstOrDefault();
        }

        /// <summary>
        /// Unity has no counterpart to this and leaves an unassigned reference field null. Here
        /// such a field gets an empty array or list, a new child object holding the needed
        /// component, or a blank asset. Fields marked HideInInspector are left as they are.
        /// </summary>
        internal static void FillPlaceholders(GameObject root)
        {
            var components = Engine.Subtree(root).SelectMany(g => g.components).Where(c => !(c is Transform)).ToList();
            foreach (var c in components)
                foreach (var f in CopiedFields(c.GetType()))
                {
                    if (f.IsDefined(typeof(HideInInspector), false) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
                        f.SetValue(c, Activator.CreateInstance(ft));
                    else if (typeof(Object).IsAssignableFrom(ft))
                        f.SetValue(c, Placeholder(ft, c.gameObject));
                }
        }

        static Object Placeholder(Type type, GameObject owner)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Type concrete = type == typeof(GameObject) ? null : ConcreteType(type);
                if (type != typeof(GameObject) && concrete == null) return null;
                var go = new GameObject("placeholder");
                go.transform.SetParent(owner.transform, false);
                if (concrete == null) return go;
                return go.AddComponent(concrete);
            }
            Type asset = ConcreteType(type);
            if (asset == null) return null;
            var made = typeof(ScriptableObject).IsAssignableFrom(asset) ? ScriptableObject.Create(asset) : (Object)Activator.CreateInstance(asset, true);
            made.name = "placeholder";
            return made;
        }
    }
}
