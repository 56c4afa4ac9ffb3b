// Stand-in for Zenject (4.x-era API): DiContainer's instantiation, member injection, prefab handling and lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public partial class DiContainer
    {
        private sealed class InjectMember
        {
            public MemberInfo Member;
            public Type Type;
            public object Id;
            public bool Optional;
        }

        private sealed class InjectTypeInfo
        {
            public ConstructorInfo Constructor;
            public readonly List<InjectMember> Members = new List<InjectMember>();
            public readonly List<MethodInfo> Methods = new List<MethodInfo>();
        }

        private static readonly Dictionary<Type, InjectTypeInfo> _typeInfos = new Dictionary<Type, InjectTypeInfo>();

        private readonly List<KeyValuePair<Type, int>> _initOrder = new List<KeyValuePair<Type, int>>();
        private List<IInitializable> _initializables = new List<IInitializable>();
        private List<ITickable> _tickables = new List<ITickable>();
        private List<IFixedTickable> _fixedTickables = new List<IFixedTickable>();
        private List<ILateTickable> _lateTickables = new List<ILateTickable>();
        private List<IDisposable> _disposables = new List<IDisposable>();
        private bool _disposed;

        // ---- instantiating ----

        public T Instantiate<T>()
        {
            return (T)InstantiateExplicit(typeof(T), new List<TypeValue>());
        }

        public T Instantiate<T>(object[] extraArgs)
        {
            return (T)InstantiateExplicit(typeof(T), ToArgs(extraArgs));
        }

        public GameObject InstantiatePrefab(Object prefab)
        {
            return (GameObject)InstantiatePrefabInternal(prefab, typeof(GameObject), new List<TypeValue>(), true, null, null, null);
        }

        public T InstantiatePrefabForComponent<T>(Object prefab)
        {
            return (T)InstantiatePrefabInternal(prefab, typeof(T), new List<TypeValue>(), false, null, null, null);
        }

        public GameObject InstantiatePrefabResource(string resourcePath, object[] extraArgs)
        {
            GameObject prefab = Resources.Load<GameObject>(resourcePath);
            if (prefab == null)
            {
                throw new ZenjectException("No prefab resource at '" + resourcePath + "'");
            }
            return (GameObject)InstantiatePrefabInternal(prefab, typeof(GameObject), ToArgs(extraArgs), true, null, null, null);
        }

        public void Inject(object injectable)
        {
            InjectMembers(injectable, new List<TypeValue>());
        }

        private static List<TypeValue> ToArgs(object[] extraArgs)
        {
            // Null entries are silently dropped here, while Zenject refuses null extra arguments
            // because it cannot tell their type.
            return (extraArgs ?? new object[0]).Where(a => a != null).Select(a => new TypeValue(a.GetType(), a)).ToList();
        }

        internal object InstantiateExplicit(Type type, List<TypeValue> args, Action<object> onCreated = null)
        {
            // A Component type gets a new GameObject here, while Zenject's Instantiate throws for
            // components and points to the prefab or component methods instead.
            if (typeof(Component).IsAssignableFrom(type))
            {
                return CreateOnNewGameObject(type, args, null, null, onCreated);
            }
            if (type.IsAbstract)
            {
                throw new ZenjectException("Cannot instantiate abstract type " + type);
            }
            object instance;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                instance = ScriptableObject.CreateInstance(type);
            }
            else
            {
                ConstructorInfo constructor = GetInfo(type).Constructor;
                if (constructor == null)
                {
                    instance = Activator.CreateInstance(type);
                }
                else
                {
                    object[] values = constructor.GetParameters().Select(p => ResolveParameter(p, type, args)).ToArray();
                    instance = constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, values, null);
                }
            }
            onCreated?.Invoke(instance);
            InjectMembers(instance, args);
            // Extra arguments that no constructor parameter or member took are left in args
            // without any error here, while Zenject throws a ZenjectException for parameters that
            // were passed but not needed.
            return instance;
        }

        private object CreateOnNewGameObject(Type type, List<TypeValue> args, string name, string group, Action<object> onCreated)
        {
            GameObject gameObject = new GameObject(name ?? type.Name);
            gameObject.SetActive(false);
            Transform parent = GetParent(group);
            if (parent != null)
            {
                gameObject.transform.SetParent(parent, false);
            }
            object result = type == typeof(GameObject) ? (object)gameObject : gameObject.AddComponent(type);
            onCreated?.Invoke(result);
            if (result is Component)
            {
                InjectMembers(result, args);
            }
            gameObject.SetActive(true);
            return result;
        }

        private object InstantiatePrefabInternal(Object prefab, Type mainType, List<TypeValue> args, bool argsForAll,
            string name, string group, Action<object> onCreated)
        {
            GameObject source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null)
            {
                throw new ZenjectException("Cannot instantiate a missing prefab for " + mainType);
            }
            // The clone is made as Zenject 4 makes it: instantiated in place and active, so it is awake
            // before it is injected (an [Inject] method finds what Awake set up, as the game's views expect).
            bool wasSuspended = Engine.Suspended;
            try
            {
                GameObject clone = Object.Instantiate(source, GetParent(group), false);
                if (name != null)
                {
                    clone.name = name;
                }
                object main = mainType == typeof(GameObject)
                    ? clone
                    : clone.GetComponentsInChildren<Component>(true).FirstOrDefault(mainType.IsInstanceOfType);
                if (main == null)
                {
                    throw new ZenjectException("Prefab " + source.name + " has no component " + mainType);
                }
                onCreated?.Invoke(main);
                foreach (MonoBehaviour behaviour in clone.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    bool withArgs = argsForAll || ReferenceEquals(behaviour, main);
                    InjectMembers(behaviour, withArgs ? new List<TypeValue>(args) : new List<TypeValue>());
                }
                return main;
            }
            finally
            {
                Engine.Suspended = wasSuspended;
                if (!wasSuspended)
                {
                    Engine.ActivateAll();
                }
            }
        }

        private Transform GetParent(string group)
        {
            if (group == null)
            {
                return DefaultParent;
            }
            if (!_groups.TryGetValue(group, out GameObject groupObject) || groupObject == null)
            {
                groupObject = new GameObject(group);
                if (DefaultParent != null)
                {
                    groupObject.transform.SetParent(DefaultParent, false);
                }
                _groups[group] = groupObject;
            }
            return groupObject.transform;
        }

        // ---- injecting ----

        private void InjectMembers(object instance, List<TypeValue> args)
        {
            if (instance is IFactoryHolder holder && holder.Core.Container == null)
            {
                holder.Core.Container = this;
            }
            Type type = instance.GetType();
            InjectTypeInfo info = GetInfo(type);
            foreach (InjectMember member in info.Members)
            {
                object value = ResolveMember(member.Type, member.Id, member.Optional, type, args, out bool found);
                if (!found)
                {
                    continue;
                }
                if (member.Member is FieldInfo field)
                {
                    field.SetValue(instance, value);
                }
                else
                {
                    ((PropertyInfo)member.Member).SetValue(instance, value);
                }
            }
            foreach (MethodInfo method in info.Methods)
            {
                object[] values = method.GetParameters().Select(p => ResolveParameter(p, type, args)).ToArray();
                method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, values, null);
            }
        }

        private object ResolveParameter(ParameterInfo parameter, Type into, List<TypeValue> args)
        {
            InjectAttribute inject = parameter.GetCustomAttribute<InjectAttribute>();
            InjectOptionalAttribute optional = parameter.GetCustomAttribute<InjectOptionalAttribute>();
            bool isOptional = optional != null || parameter.HasDefaultValue;
            object value = ResolveMember(parameter.ParameterType, inject?.Id, isOptional, into, args, out bool found);
            if (found)
            {
                return value;
            }
            if (parameter.HasDefaultValue && !(parameter.DefaultValue is DBNull))
            {
                return parameter.DefaultValue;
            }
            return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
        }

        private object ResolveMember(Type type, object id, bool optional, Type into, List<TypeValue> args, out bool found)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            for (int i = 0; i < args.Count; i++)
            {
                if (plain.IsAssignableFrom(args[i].Type))
                {
                    object value = args[i].Value;
                    args.RemoveAt(i);
                    found = true;
                    return value;
                }
            }
            return ResolveFor(type, id, into, optional, out found);
        }

        private static InjectTypeInfo GetInfo(Type type)
        {
            lock (_typeInfos)
            {
                if (_typeInfos.TryGetValue(type, out InjectTypeInfo info))
                {
                    return info;
                }
                info = new InjectTypeInfo();
                ConstructorInfo[] constructors = type.GetConstructors(AllInstance);
                ConstructorInfo[] publicOnes = constructors.Where(c => c.IsPublic).ToArray();
                info.Constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                    ?? (publicOnes.Length > 0 ? publicOnes : constructors).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
                List<Type> chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                const BindingFlags declared = AllInstance | BindingFlags.DeclaredOnly;
                foreach (Type t in chain)
                {
                    foreach (MemberInfo member in t.GetFields(declared).Cast<MemberInfo>().Concat(t.GetProperties(declared)))
                    {
                        InjectAttribute inject = member.GetCustomAttribute<InjectAttribute>();
                        InjectOptionalAttribute optional = member.GetCustomAttribute<InjectOptionalAttribute>();
                        if (inject != null || optional != null)
                        {
                            info.Members.Add(new InjectMember
                            {
                                Member = member,
                                Type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType,
                                Id = inject?.Id,
                                Optional = optional != null
                            });
                        }
                    }
                }
                foreach (Type t in chain)
                {
                    info.Methods.AddRange(t.GetMethods(declared).Where(m => m.IsDefined(typeof(InjectAttribute))));
                }
                _typeInfos[type] = info;
                return info;
            }
        }

        // ---- lifecycle ----

        public void BindInitializableExecutionOrder<T>(int order)
        {
            _initOrder.Add(new KeyValuePair<Type, int>(typeof(T), order));
        }

        internal void ResolveRoots()
        {
            foreach (Entry entry in _entries.Where(e => e.Info.NonLazy).GroupBy(e => e.Info).Select(g => g.First()).ToList())
            {
                Provide(entry);
            }
            _initializables = ResolveLocal<IInitializable>();
            _tickables = ResolveLocal<ITickable>();
            _fixedTickables = ResolveLocal<IFixedTickable>();
            _lateTickables = ResolveLocal<ILateTickable>();
            _disposables = ResolveLocal<IDisposable>();
        }

        private List<T> ResolveLocal<T>()
        {
            return ResolveAllFor(typeof(T), null, true).Distinct(ReferenceEqualityComparer.Instance).Cast<T>().ToList();
        }

        internal void Initialize()
        {
            foreach (IInitializable initializable in _initializables.OrderBy(GetInitOrder).ToList())
            {
                Guard(initializable.Initialize);
            }
        }

        private int GetInitOrder(IInitializable initializable)
        {
            foreach (KeyValuePair<Type, int> pair in _initOrder)
            {
                if (pair.Key.IsInstanceOfType(initializable))
                {
                    return pair.Value;
                }
            }
            return 0;
        }

        internal void Tick()
        {
            foreach (ITickable tickable in _tickables)
            {
                Guard(tickable.Tick);
            }
        }

        internal void FixedTick()
        {
            foreach (IFixedTickable tickable in _fixedTickables)
            {
                Guard(tickable.FixedTick);
            }
        }

        internal void LateTick()
        {
            foreach (ILateTickable tickable in _lateTickables)
            {
                Guard(tickable.LateTick);
            }
        }

        internal void DisposeAll()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            foreach (Entry entry in _entries.Where(e => e.Contract == typeof(IDisposable)).ToList())
            {
                object known = entry.Info.Source == SourceKind.Instance ? entry.Info.Instance : null;
                if (known == null)
                {
                    Type concrete = entry.Info.ConcreteType ?? entry.Contract;
                    if (!entry.Info.Cache.TryGetValue(concrete, out known))
                    {
                        _singletons.TryGetValue(concrete, out known);
                    }
                }
                if (known is IDisposable disposable && !_disposables.Any(d => ReferenceEquals(d, disposable)))
                {
                    _disposables.Add(disposable);
                }
            }
            // What was made later may use what was made before it, so it goes first.
            foreach (IDisposable disposable in Enumerable.Reverse(_disposables))
            {
                Guard(disposable.Dispose);
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
