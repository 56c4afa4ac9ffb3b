// Stand-in for Zenject (4.x-era API): Factory<...> with 0 to 4 runtime arguments, creating through the container.
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal struct TypeValue
    {
        public readonly Type Type;
        public readonly object Value;

        public TypeValue(Type type, object value)
        {
            Type = type;
            Value = value;
        }
    }

    internal sealed class FactoryCore
    {
        private readonly Type _valueType;

        public FactoryCore(Type valueType)
        {
            _valueType = valueType;
        }

        public DiContainer Container;
        public Func<List<TypeValue>, object> Creator;

        public object Make(params TypeValue[] args)
        {
            if (Creator != null)
            {
                return Creator(new List<TypeValue>(args));
            }
            if (Container == null)
            {
                throw new ZenjectException("Factory for " + _valueType + " was not created by a container");
            }
            return Container.InstantiateExplicit(_valueType, new List<TypeValue>(args));
        }
    }

    internal interface IFactoryHolder
    {
        FactoryCore Core { get; }
    }

    public class Factory<TValue> : IFactory<TValue>, IFactoryHolder
    {
        private readonly FactoryCore _core = new FactoryCore(typeof(TValue));

        FactoryCore IFactoryHolder.Core => _core;

        public virtual TValue Create()
        {
            return (TValue)_core.Make();
        }
    }

    public class Factory<TParam1, TValue> : IFactory<TParam1, TValue>, IFactoryHolder
    {
        private readonly FactoryCore _core = new FactoryCore(typeof(TValue));

        FactoryCore IFactoryHolder.Core => _core;

        public virtual TValue Create(TParam1 param1)
        {
            return (TValue)_core.Make(new TypeValue(typeof(TParam1), param1));
        }
    }

    public class Factory<TParam1, TParam2, TValue> : IFactory<TParam1, TParam2, TValue>, IFactoryHolder
    {
        private readonly FactoryCore _core = new FactoryCore(typeof(TValue));

        FactoryCore IFactoryHolder.Core => _core;

        public virtual TValue Create(TParam1 param1, TParam2 param2)
        {
            return (TValue)_core.Make(new TypeValue(typeof(TParam1), param1), new TypeValue(typeof(TParam2), param2));
        }
    }

    public class Factory<TParam1, TParam2, TParam3, TValue> : IFactory<TParam1, TParam2, TParam3, TValue>, IFactoryHolder
    {
        private readonly FactoryCore _core = new FactoryCore(typeof(TValue));

        FactoryCore IFactoryHolder.Core => _core;

        public virtual TValue Create(TParam1 param1, TParam2 param2, TParam3 param3)
        {
            return (TValue)_core.Make(new TypeValue(typeof(TParam1), param1), new TypeValue(typeof(TParam2), param2),
                new TypeValue(typeof(TParam3), param3));
        }
    }

    public class Factory<TParam1, TParam2, TParam3, TParam4, TValue>
        : IFactory<TParam1, TParam2, TParam3, TParam4, TValue>, IFactoryHolder
    {
        private readonly FactoryCore _core = new FactoryCore(typeof(TValue));

        FactoryCore IFactoryHolder.Core => _core;

        public virtual TValue Create(TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4)
        {
            return (TValue)_core.Make(new TypeValue(typeof(TParam1), param1), new TypeValue(typeof(TParam2), param2),
                new TypeValue(typeof(TParam3), param3), new TypeValue(typeof(TParam4), param4));
        }
    }
}
