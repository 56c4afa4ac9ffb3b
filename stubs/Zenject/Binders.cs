// Stand-in for Zenject (4.x-era API): the binding chain (To, From..., WithId, scopes, conditions, NonLazy).
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal enum SourceKind
    {
        New,
        Instance,
        Prefab,
        GameObject,
        Factory,
        Resolve
    }

    internal enum ScopeKind
    {
        Transient,
        Single,
        Cached
    }

    internal sealed class BindInfo
    {
        public object Id;
        public Type ConcreteType;
        public SourceKind Source;
        public object Instance;
        public UnityEngine.Object Prefab;
        public Type CustomFactoryType;
        public string GameObjectName;
        public string GroupName;
        public ScopeKind Scope;
        public Type[] Targets;
        public bool NonLazy;
        public Type FactoryType;
        public Type ProductType;
        public readonly Dictionary<Type, object> Cache = new Dictionary<Type, object>();

        public bool Allows(Type into)
        {
            if (Targets == null)
            {
                return true;
            }
            foreach (Type target in Targets)
            {
                if (into != null && target.IsAssignableFrom(into))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class ConditionBinder
    {
        internal readonly BindInfo Info;

        internal ConditionBinder(BindInfo info)
        {
            Info = info;
        }

        public ConditionBinder WhenInjectedInto<T>()
        {
            return WhenInjectedInto(typeof(T));
        }

        public ConditionBinder WhenInjectedInto(params Type[] targets)
        {
            Info.Targets = targets;
            return this;
        }

        public void NonLazy()
        {
            Info.NonLazy = true;
        }
    }

    /// <summary>
    /// Has no WithArguments here, unlike Zenject's ArgumentsBinder, so a binding cannot carry
    /// constructor arguments in this stub.
    /// </summary>
    public class ArgumentsBinder : ConditionBinder
    {
        internal ArgumentsBinder(BindInfo info) : base(info)
        {
        }
    }

    public class ScopeArgBinder : ArgumentsBinder
    {
        internal ScopeArgBinder(BindInfo info) : base(info)
        {
        }

        public ArgumentsBinder AsSingle()
        {
            Info.Scope = ScopeKind.Single;
            return this;
        }

        public ArgumentsBinder AsCached()
        {
            Info.Scope = ScopeKind.Cached;
            return this;
        }

        public ArgumentsBinder AsTransient()
        {
            Info.Scope = ScopeKind.Transient;
            return this;
        }
    }

    public class GameObjectNameGroupNameBinder : ScopeArgBinder
    {
        internal GameObjectNameGroupNameBinder(BindInfo info) : base(info)
        {
        }

        public GameObjectNameGroupNameBinder WithGameObjectName(string gameObjectName)
        {
            Info.GameObjectName = gameObjectName;
            return this;
        }

        public GameObjectNameGroupNameBinder UnderGameObjectGroup(string groupName)
        {
            Info.GroupName = groupName;
            return this;
        }
    }

    public class FromBinder : GameObjectNameGroupNameBinder
    {
        internal FromBinder(BindInfo info) : base(info)
        {
        }

        public ScopeArgBinder FromInstance(object instance)
        {
            Info.Source = SourceKind.Instance;
            Info.Instance = instance;
            return this;
        }

        public GameObjectNameGroupNameBinder FromPrefab(UnityEngine.Object prefab)
        {
            Info.Source = SourceKind.Prefab;
            Info.Prefab = prefab;
            return this;
        }

        public GameObjectNameGroupNameBinder FromGameObject()
        {
            Info.Source = SourceKind.GameObject;
            return this;
        }

        public ScopeArgBinder FromResolve()
        {
            Info.Source = SourceKind.Resolve;
            return this;
        }

        public ScopeArgBinder FromFactory<TFactory>()
        {
            Info.Source = SourceKind.Factory;
            Info.CustomFactoryType = typeof(TFactory);
            return this;
        }
    }

    public class ConcreteBinder : FromBinder
    {
        internal ConcreteBinder(BindInfo info) : base(info)
        {
        }

        public FromBinder To<TConcrete>()
        {
            return To(typeof(TConcrete));
        }

        public FromBinder To(Type concreteType)
        {
            Info.ConcreteType = concreteType;
            return this;
        }
    }

    public class ConcreteIdBinder : ConcreteBinder
    {
        internal ConcreteIdBinder(BindInfo info) : base(info)
        {
        }

        public ConcreteBinder WithId(object id)
        {
            Info.Id = id;
            return this;
        }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }
}
