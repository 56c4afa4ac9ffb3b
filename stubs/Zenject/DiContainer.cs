// Stand-in for Zenject (4.x-era API): DiContainer, the binder, resolver and instantiator the game is assembled by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public interface IBinder
    {
        ConcreteIdBinder Bind<TContract>();

        ConcreteIdBinder Bind(params Type[] contractTypes);
    }

    public interface IResolver
    {
        TContract Resolve<TContract>();
    }

    public interface IInstantiator
    {
        T Instantiate<T>(object[] extraArgs);

        GameObject InstantiatePrefab(Object prefab);
    }

    public partial class DiContainer : IBinder, IResolver, IInstantiator
    {
        private sealed class Entry
        {
            public Type Contract;
            public BindInfo Info;
        }

        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// The stub catches cycles only with this nesting depth limit, counted per thread across
        /// all containers. Zenject instead tracks the lookups in progress and throws as soon as one
        /// repeats.
        /// </summary>
        private const int MaxDepth = 150;

        [ThreadStatic]
        private static int _depth;

        private readonly DiContainer _parent;
        private readonly List<Entry> _entries = new List<Entry>();
        private readonly Dictionary<Type, List<Entry>> _byContract = new Dictionary<Type, List<Entry>>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly Dictionary<string, GameObject> _groups = new Dictionary<string, GameObject>();

        public DiContainer() : this(null)
        {
        }

        public DiContainer(DiContainer parent)
        {
            _parent = parent;
        }

        internal Transform DefaultParent { get; set; }

        // ---- binding ----

        public ConcreteIdBinder Bind<TContract>()
        {
            return Bind(typeof(TContract));
        }

        public ConcreteIdBinder Bind(params Type[] contractTypes)
        {
            return new ConcreteIdBinder(AddBinding(new BindInfo(), contractTypes));
        }

        public ConcreteIdBinder Rebind<TContract>()
        {
            _entries.RemoveAll(e => e.Contract == typeof(TContract));
            _byContract.Remove(typeof(TContract));
            return Bind<TContract>();
        }

        public ConcreteIdBinder BindAllInterfacesAndSelf<T>()
        {
            BindInfo info = new BindInfo { ConcreteType = typeof(T) };
            return new ConcreteIdBinder(AddBinding(info, typeof(T).GetInterfaces().Append(typeof(T))));
        }

        public ConditionBinder BindSignal<TSignal>()
        {
            return Bind<TSignal>().AsSingle();
        }

        public ConditionBinder BindTrigger<TTrigger>()
        {
            return Bind<TTrigger>().AsSingle();
        }

        public ConcreteBinder BindFactory<TValue, TFactory>() where TFactory : Factory<TValue>
        {
            return BindFactoryInternal(typeof(TFactory), typeof(TFactory), typeof(TValue));
        }

        public ConcreteBinder BindFactory<TParam1, TValue, TFactory>() where TFactory : Factory<TParam1, TValue>
        {
            return BindFactoryInternal(typeof(TFactory), typeof(TFactory), typeof(TValue));
        }

        public ConcreteBinder BindFactory<TParam1, TParam2, TValue, TFactory>()
            where TFactory : Factory<TParam1, TParam2, TValue>
        {
            return BindFactoryInternal(typeof(TFactory), typeof(TFactory), typeof(TValue));
        }

        public ConcreteBinder BindFactory<TParam1, TParam2, TParam3, TValue, TFactory>()
            where TFactory : Factory<TParam1, TParam2, TParam3, TValue>
        {
            return BindFactoryInternal(typeof(TFactory), typeof(TFactory), typeof(TValue));
        }

        public ConcreteBinder BindIFactory<TValue>()
        {
            return BindFactoryInternal(typeof(IFactory<TValue>), typeof(Factory<TValue>), typeof(TValue));
        }

        private ConcreteBinder BindFactoryInternal(Type contract, Type factoryType, Type productType)
        {
            BindInfo info = new BindInfo { FactoryType = factoryType, ProductType = productType };
            return new ConcreteIdBinder(AddBinding(info, new[] { contract }));
        }

        private BindInfo AddBinding(BindInfo info, IEnumerable<Type> contracts)
        {
            foreach (Type contract in contracts)
            {
                Entry entry = new Entry { Contract = contract, Info = info };
                _entries.Add(entry);
                if (!_byContract.TryGetValue(contract, out List<Entry> list))
                {
                    _byContract[contract] = list = new List<Entry>();
                }
                list.Add(entry);
            }
            return info;
        }

        // ---- resolving ----

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract));
        }

        public object Resolve(Type contractType)
        {
            return ResolveFor(contractType, null, null, false, out _);
        }

        private object ResolveFor(Type type, object id, Type into, bool optional, out bool found)
        {
            found = true;
            for (DiContainer container = this; container != null; container = container._parent)
            {
                Entry entry = container.FindUnique(type, id, into);
                if (entry != null)
                {
                    return container.Provide(entry);
                }
            }
            if (id == null)
            {
                if (type == typeof(DiContainer) || type == typeof(IInstantiator) || type == typeof(IResolver)
                    || type == typeof(IBinder))
                {
                    return this;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList list = (IList)Activator.CreateInstance(type);
                    foreach (object item in ResolveAllFor(type.GetGenericArguments()[0], into, false))
                    {
                        list.Add(item);
                    }
                    return list;
                }
            }
            found = false;
            if (optional)
            {
                return null;
            }
            throw new ZenjectException("Unable to resolve " + type + (id != null ? " with id '" + id + "'" : "")
                + (into != null ? " while injecting into " + into : ""));
        }

        private Entry FindUnique(Type type, object id, Type into)
        {
            if (!_byContract.TryGetValue(type, out List<Entry> entries))
            {
                return null;
            }
            List<Entry> matches = entries.FindAll(e => Equals(e.Info.Id, id) && e.Info.Allows(into));
            if (matches.Count > 1)
            {
                List<Entry> conditional = matches.FindAll(e => e.Info.Targets != null);
                if (conditional.Count > 0)
                {
                    matches = conditional;
                }
            }
            if (matches.Count > 1)
            {
                throw new ZenjectException("Found multiple bindings for " + type + " when only one was expected"
                    + (into != null ? " while injecting into " + into : ""));
            }
            return matches.Count == 1 ? matches[0] : null;
        }

        private List<object> ResolveAllFor(Type type, Type into, bool localOnly)
        {
            List<object> result = new List<object>();
            for (DiContainer container = this; container != null; container = localOnly ? null : container._parent)
            {
                if (!container._byContract.TryGetValue(type, out List<Entry> entries))
                {
                    continue;
                }
                foreach (Entry entry in entries.ToArray())
                {
                    if (entry.Info.Id == null && entry.Info.Allows(into))
                    {
                        result.Add(container.Provide(entry));
                    }
                }
            }
            return result;
        }

        private object Provide(Entry entry)
        {
            BindInfo info = entry.Info;
            if (info.FactoryType != null)
            {
                return ProvideFactory(info);
            }
            if (info.Source == SourceKind.Instance)
            {
                return info.Instance;
            }
            Type concrete = info.ConcreteType ?? entry.Contract;
            if (info.Source == SourceKind.Resolve)
            {
                return Resolve(concrete);
            }
            object instance;
            switch (info.Scope)
            {
                case ScopeKind.Cached:
                    if (!info.Cache.TryGetValue(concrete, out instance))
                    {
                        instance = Create(info, concrete, new List<TypeValue>(), o => info.Cache[concrete] = o);
                    }
                    return instance;
                case ScopeKind.Single:
                    if (!_singletons.TryGetValue(concrete, out instance))
                    {
                        instance = Create(info, concrete, new List<TypeValue>(), o => _singletons[concrete] = o);
                    }
                    return instance;
                default:
                    return Create(info, concrete, new List<TypeValue>(), null);
            }
        }

        private object ProvideFactory(BindInfo info)
        {
            if (info.Cache.TryGetValue(info.FactoryType, out object factory))
            {
                return factory;
            }
            factory = InstantiateExplicit(info.FactoryType, new List<TypeValue>(), o => info.Cache[info.FactoryType] = o);
            ((IFactoryHolder)factory).Core.Creator = args => Create(info, info.ConcreteType ?? info.ProductType, args, null);
            return factory;
        }

        private object Create(BindInfo info, Type concrete, List<TypeValue> args, Action<object> onCreated)
        {
            if (++_depth > MaxDepth)
            {
                _depth = 0;
                throw new ZenjectException("Circular dependency while creating " + concrete);
            }
            try
            {
                switch (info.Source)
                {
                    case SourceKind.Prefab:
                        return InstantiatePrefabInternal(info.Prefab, concrete, args, false, info.GameObjectName,
                            info.GroupName, onCreated);
                    case SourceKind.GameObject:
                        return CreateOnNewGameObject(concrete, args, info.GameObjectName, info.GroupName, onCreated);
                    case SourceKind.Factory:
                        object result = CreateFromCustomFactory(info, args);
                        onCreated?.Invoke(result);
                        return result;
                    default:
                        return InstantiateExplicit(concrete, args, onCreated);
                }
            }
            finally
            {
                _depth = Math.Max(0, _depth - 1);
            }
        }

        private object CreateFromCustomFactory(BindInfo info, List<TypeValue> args)
        {
            Type factoryType = info.CustomFactoryType;
            if (!info.Cache.TryGetValue(factoryType, out object factory))
            {
                factory = InstantiateExplicit(factoryType, new List<TypeValue>(), o => info.Cache[factoryType] = o);
            }
            foreach (Type face in factoryType.GetInterfaces())
            {
                if (face.IsGenericType && face.Name.StartsWith("IFactory`")
                    && face.GetGenericArguments().Length == args.Count + 1)
                {
                    object[] values = args.Select(a => a.Value).ToArray();
                    return face.GetMethod("Create").Invoke(factory, BindingFlags.DoNotWrapExceptions, null, values, null);
                }
            }
            throw new ZenjectException(factoryType + " has no Create taking " + args.Count + " arguments");
        }
    }
}
