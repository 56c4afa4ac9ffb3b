// Stand-in for the Unity engine: the engine's internal object world (registry, messages, lifecycle, cloning, destruction, placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

// The dependency-injection stand-in builds prefab clones as a scene load does: awake only once injected.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Zenject")]

namespace UnityEngine
{
    internal static class Engine
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const int MaxPlaceholderDepth = 4;
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<(Object obj, float time)> _pendingDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly HashSet<Type> _filling = new HashSet<Type>();
        private static int _placeholderDepth;

        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        // While a scene is being built its objects wait, as in a scene file, and wake together afterwards.
        internal static bool Suspended;

        internal static void ActivateAll()
        {
            foreach (GameObject go in Objects)
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    Propagate(go, true);
                }
            }
        }

        internal static GameObject[] Objects => _objects.ToArray();

        // For lookups that change nothing while they run.
        internal static IReadOnlyList<GameObject> ObjectList => _objects;

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
            go._scene = SceneManager.CreationScene;
        }

        internal static void SetScene(GameObject go, Scene scene)
        {
            go._scene = scene;
            foreach (Transform child in go.transform._children)
            {
                SetScene(child.gameObject, scene);
            }
        }

        internal static void MoveToEnd(GameObject go)
        {
            if (_objects.Remove(go))
            {
                _objects.Add(go);
            }
        }

        private static List<GameObject> Roots(Scene scene) => _objects.Where(g => g.transform.parent == null && g._scene == scene).ToList();

        internal static void SetRootIndex(GameObject go, int index)
        {
            List<GameObject> roots = Roots(go._scene);
            roots.Remove(go);
            index = Mathf.Clamp(index, 0, roots.Count);
            _objects.Remove(go);
            _objects.Insert(index < roots.Count ? _objects.IndexOf(roots[index]) : _objects.Count, go);
        }

        internal static GameObject[] RootsOf(Scene scene) => Roots(scene).Where(g => !g._isAsset).ToArray();

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: cannot add a component of type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform))
                {
                    ReplaceTransform(go, new RectTransform());
                }
                return go.transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(req.m_Type0) == null)
                {
                    AddComponent(go, req.m_Type0);
                }
            }
            Component c = Create(go, type);
            FillPlaceholders(c, go);
            if (go.activeInHierarchy && c is Behaviour b && !Suspended)
            {
                Activate(b);
            }
            return c;
        }

        private static Component Create(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go._components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Behaviours.Add(mb);
            }
            return c;
        }

        private static void ReplaceTransform(GameObject go, Transform replacement)
        {
            Transform old = go.transform;
            replacement._gameObject = go;
            replacement.localPosition = old.localPosition;
            replacement.localRotation = old.localRotation;
            replacement.localScale = old.localScale;
            Transform parent = old.parent;
            int index = parent != null ? parent._children.IndexOf(old) : -1;
            parent?._children.Remove(old);
            go._components[0] = replacement;
            if (parent != null)
            {
                replacement.Attach(parent, index);
            }
            foreach (Transform child in old._children.ToArray())
            {
                child.Attach(replacement, -1);
            }
            old._destroyed = true;
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now != wasActive && !(Suspended && now))
            {
                Propagate(go, now);
            }
        }

        // Wakes or disables the behaviours of an object whose active state in the hierarchy changed, and of
        // its children that are themselves active.
        private static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (go.activeInHierarchy != active)
                {
                    return;
                }
                if (c is Behaviour b && !c._destroyed)
                {
                    if (active)
                    {
                        Activate(b);
                    }
                    else
                    {
                        Disable(b);
                        if (b is MonoBehaviour mb)
                        {
                            Coroutines.StopAll(mb);
                        }
                    }
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Propagate(child.gameObject, active);
                }
            }
        }

        private static void Activate(Behaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                if (b is MonoBehaviour mb)
                {
                    Send(mb, "Awake");
                }
                if (b._destroyed || !b.gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (b.enabled)
            {
                Enable(b);
            }
        }

        internal static void Enable(Behaviour b)
        {
            if (!b._enabledState)
            {
                b._enabledState = true;
                if (b is MonoBehaviour mb)
                {
                    Send(mb, "OnEnable");
                }
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b._enabledState)
            {
                b._enabledState = false;
                if (b is MonoBehaviour mb)
                {
                    Send(mb, "OnDisable");
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (!_methods.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters);
                }
                _methods[(type, name, parameters)] = found;
            }
            return found;
        }

        internal static bool HasMethod(object target, string name) => FindMethod(target.GetType(), name, 0) != null;

        internal static bool Send(object target, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = withArg ? FindMethod(target.GetType(), name, 1) : null;
            object[] args = m != null ? new[] { arg } : null;
            m = m ?? FindMethod(target.GetType(), name, 0);
            if (m == null)
            {
                return false;
            }
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static IEnumerator Call(MonoBehaviour target, string name, object arg, bool withArg)
        {
            MethodInfo m = (withArg ? FindMethod(target.GetType(), name, 1) : null) ?? FindMethod(target.GetType(), name, 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            try
            {
                return (IEnumerator)m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            _pendingDestroy.Add((obj, Time.time + t));
        }

        internal static void ProcessDestroys()
        {
            foreach ((Object obj, float time) entry in _pendingDestroy.ToArray())
            {
                if (entry.time <= Time.time)
                {
                    _pendingDestroy.Remove(entry);
                    if (entry.obj)
                    {
                        DestroyNow(entry.obj);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    go.transform.parent?._children.Remove(go.transform);
                    DestroyTree(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
                    break;
                case Component c:
                    // The component is removed even when another component on the same object
                    // declares it as required, whereas Unity refuses to destroy it and logs an
                    // error.
                    DestroyComponent(c);
                    c._gameObject._components.Remove(c);
                    break;
                case ScriptableObject so:
                    Send(so, "OnDisable");
                    Send(so, "OnDestroy");
                    so._destroyed = true;
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go._destroyed = true;
            _objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c._destroyed)
            {
                return;
            }
            if (c is Behaviour b)
            {
                Disable(b);
                if (b is MonoBehaviour mb)
                {
                    if (b._awoken)
                    {
                        Send(mb, "OnDestroy");
                    }
                    Coroutines.StopAll(mb);
                    Behaviours.Remove(mb);
                }
            }
            c._destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                (original as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                CopyFields(original, copy, map, 0);
                (copy as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    Send(copy, "Awake");
                    Send(copy, "OnEnable");
                }
                return copy;
            }
            GameObject root = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component)
                {
                    (pair.Key as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                    CopyFields(pair.Key, pair.Value, map, 0);
                    (pair.Value as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                }
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform.Attach(parent, -1);
            }
            if (source.transform.parent != null && parent == null || worldStays)
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation ?? Quaternion.identity;
            }
            root._isAsset = false;
            SetScene(root, parent != null ? parent.gameObject._scene : SceneManager.CreationScene);
            if (root.activeInHierarchy && !Suspended)
            {
                Propagate(root, true);
            }
            return original is Component ? (Object)map[original] : root;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.SetActiveQuietly(source.activeSelf);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.isStatic = source.isStatic;
            copy.hideFlags = source.hideFlags;
            map[source] = copy;
            if (source.transform is RectTransform)
            {
                ReplaceTransform(copy, new RectTransform());
            }
            map[source.transform] = copy.transform;
            foreach (Component c in source._components.Skip(1).Where(c => !c._destroyed))
            {
                map[c] = Create(copy, c.GetType());
            }
            foreach (Transform child in source.transform._children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.Attach(copy.transform, -1);
                childCopy._isAsset = false;
            }
            return copy;
        }

        private static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        private static bool HasDefaultConstructor(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        private static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && HasDefaultConstructor(t)
            && (IsEngineType(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")));

        private static bool IsSerializableStruct(Type t) => !t.IsPrimitive && !t.IsEnum && !IsEngineType(t) && t.IsDefined(typeof(SerializableAttribute), false);

        private static bool IsListType(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static bool IsSerializableType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (IsListType(t))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && (IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false)))
                || IsSerializableClass(t);
        }

        // The fields Unity would serialize: every field of the engine's own types, and the public or
        // [SerializeField] fields of a serializable type in the game's types.
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (!_fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Declared))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral)
                        {
                            continue;
                        }
                        if (IsEngineType(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && IsSerializableType(f.FieldType)))
                        {
                            list.Add(f);
                        }
                    }
                }
                _fields[type] = fields = list.ToArray();
            }
            return fields;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                if (TryCopy(f.GetValue(source), map, depth, out object value))
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static bool TryCopy(object value, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = value;
            // A null value stays null in the copy, whereas Unity's serializer gives a null field
            // of a serializable class, array or list type a new empty instance in the clone.
            if (value == null || value is string || value.GetType().IsValueType && !IsSerializableStruct(value.GetType()))
            {
                return true;
            }
            if (value.GetType().IsValueType)
            {
                // A serializable struct of the game's, such as a row of widgets: its references are mapped too.
                copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map, depth + 1);
                return true;
            }
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out object mapped) ? mapped : o;
                return true;
            }
            Type t = value.GetType();
            if (depth > 10)
            {
                return false;
            }
            if (value is Array array && t.GetArrayRank() == 1)
            {
                Array a = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (TryCopy(array.GetValue(i), map, depth + 1, out object item))
                    {
                        a.SetValue(item, i);
                    }
                }
                copy = a;
                return true;
            }
            if (IsListType(t))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    if (TryCopy(item, map, depth + 1, out object c))
                    {
                        list.Add(c);
                    }
                }
                copy = list;
                return true;
            }
            if (IsSerializableClass(t))
            {
                copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map, depth + 1);
                return true;
            }
            return false;
        }

        // Stands in for the references the editor would have wired: null serialized fields of an engine
        // object type get a blank object, arrays and lists an empty one, serializable classes a fresh one.
        internal static void FillPlaceholders(object target, GameObject owner)
        {
            Type type = target.GetType();
            if (_placeholderDepth > MaxPlaceholderDepth || !_filling.Add(type))
            {
                return;
            }
            _placeholderDepth++;
            try
            {
                foreach (FieldInfo f in SerializedFields(type))
                {
                    // Engine types set their own defaults; fields the injector fills are left to it.
                    if (IsEngineType(f.DeclaringType) || f.GetCustomAttributes(true).Any(a => a.GetType().Name.StartsWith("Inject")))
                    {
                        continue;
                    }
                    object value = f.GetValue(target);
                    if (value != null && IsSerializableStruct(f.FieldType))
                    {
                        // A serializable struct (a skin of sprites…) gets its object references filled in place.
                        foreach (FieldInfo sf in SerializedFields(f.FieldType).Where(x => typeof(Object).IsAssignableFrom(x.FieldType) && !(Object)x.GetValue(value)))
                        {
                            sf.SetValue(value, MakePlaceholder(sf.FieldType, sf.Name, owner));
                        }
                        f.SetValue(target, value);
                    }
                    else if (value is Object o ? !o : value == null)
                    {
                        // Unity leaves an unassigned object reference null, whereas here the field
                        // receives a newly made object.
                        object made = MakePlaceholder(f.FieldType, f.Name, owner);
                        if (made != null)
                        {
                            f.SetValue(target, made);
                        }
                    }
                }
            }
            finally
            {
                _placeholderDepth--;
                _filling.Remove(type);
            }
        }

        private static object MakePlaceholder(Type t, string fieldName, GameObject owner)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsListType(t))
            {
                return Activator.CreateInstance(t);
            }
            if (IsSerializableClass(t))
            {
                object made = Activator.CreateInstance(t, true);
                FillPlaceholders(made, owner);
                return made;
            }
            if (!typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t == typeof(Object) || _filling.Contains(t))
            {
                return null;
            }
            string name = fieldName.TrimStart('_');
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(t);
                so.name = name;
                return so;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                // A field that names a prefab or template gets an object outside the scene, as an asset
                // would be; any other becomes a child of the owner, also inside an asset.
                string lower = fieldName.ToLowerInvariant();
                GameObject go = new GameObject(name, true);
                if (owner != null && (owner.IsAsset || !EngineHost.ReferencesAreAssets) && !lower.Contains("prefab") && !lower.Contains("template"))
                {
                    go.transform.Attach(owner.transform, -1);
                    go._isAsset = false;
                }
                return t == typeof(GameObject) ? go : (object)go.AddComponent(t);
            }
            if (HasDefaultConstructor(t))
            {
                Object made = (Object)Activator.CreateInstance(t, true);
                made.name = name;
                return made;
            }
            return null;
        }
    }
}
