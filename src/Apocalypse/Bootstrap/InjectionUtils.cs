/*
 * Holds the string ids for the view-effect registry bindings, plus static helpers that wrap common
 * Zenject binding chains. Each helper returns the binder it stops at, so a caller can keep
 * chaining, as GlobalInstaller does when it adds NonLazy.
 */
using Zenject;

namespace Apocalypse.Bootstrap
{
    /// <summary>
    /// It is abstract and holds only constants, so it is never instantiated. nameof makes each id
    /// equal to its own name; for example, ShootEffects is the string ShootEffects.
    /// </summary>
    internal abstract class InjectionArguments
    {
        internal abstract class View
        {
            public const string ShootEffects = nameof(ShootEffects);
            public const string SkillEffects = nameof(SkillEffects);
            public const string ScheduledSkillEffects = nameof(ScheduledSkillEffects);
            public const string ScheduledEnemySkillEffects = nameof(ScheduledEnemySkillEffects);
            public const string HitEffects = nameof(HitEffects);
            public const string WeaponModels = nameof(WeaponModels);
            public const string PowerupEffects = nameof(PowerupEffects);
        }
    }

    public static class InjectionUtils
    {
        public static ArgumentsBinder ToSingleWithAllInterfaces<T>(DiContainer container)
        {
            return container.BindAllInterfacesAndSelf<T>().To<T>().AsSingle();
        }

        public static ConditionBinder ToInstanceWithAllInterfaces<T>(DiContainer container, T instance)
        {
            return container.BindAllInterfacesAndSelf<T>().FromInstance(instance).AsSingle();
        }

        public static ArgumentsBinder ToSinglePrefab<T>(DiContainer container, UnityEngine.Object prefab)
        {
            return container.Bind<T>().FromPrefab(prefab).AsSingle();
        }

        public static GameObjectNameGroupNameBinder FactoryFromPrefab<T, TF>(DiContainer container, UnityEngine.Object prefab)
            where TF : Factory<T>
        {
            return container.BindFactory<T, TF>().FromPrefab(prefab);
        }

        /// <summary>
        /// Uses Zenject's plain Factory&lt;T&gt; as the factory type when no custom factory class
        /// is needed.
        /// </summary>
        public static GameObjectNameGroupNameBinder FactoryFromPrefab<T>(DiContainer container, UnityEngine.Object prefab)
        {
            return FactoryFromPrefab<T, Factory<T>>(container, prefab);
        }
    }
}
