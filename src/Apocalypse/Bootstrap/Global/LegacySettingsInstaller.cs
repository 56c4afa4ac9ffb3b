/*
 * Registers the settings and registry assets assigned to this installer into the global container,
 * and exposes some of them as synchronized data. Many are bound as existing instances under their
 * type and every interface. The seven view-binding registries share one type, so each is bound
 * under its own id from InjectionArguments.View. Shader settings are applied during binding, and a
 * localisation service is built by the container at startup.
 */
using Apocalypse.Settings;
using Apocalypse.Setup.Registry;
using Apocalypse.Setup.Settings;
using Assets.Scripts.Services.LevelInit;
using Zenject;
using GoogleSettings;

namespace Apocalypse.Bootstrap.Global
{
    [System.Serializable]
    public class LegacySettingsInstaller : MonoInstaller, ISynchronizedState
    {
        /* game settings registries */
        public ModificatorConfigRegistry ModificatorConfigRegistry;
        public ViewBindingRegistry ShootEffectBindingRegistry;
        public ViewBindingRegistry SkillEffectBindingRegistry;
        public ViewBindingRegistry ScheduledSkillEffectBindingRegistry;
        public ViewBindingRegistry ScheduledEnemySkillEffectBindingRegistry;
        public ViewBindingRegistry HitEffectBindingRegistry;
        public ViewBindingRegistry WeaponModelBindingRegistry;
        public ViewBindingRegistry PowerupEffectBindingRegistry;
        public TileTextureRegistry TileTextureRegistry;
        public LanguageDataRegistry LanguageDataRegistry;

        /* game settings singletons */
        public CommSettings CommSettings;
        public DebugSettings DebugSettings;
        public ShaderSettings ShaderSettings;
        public PlayerInitialStateSettings PlayerInitialStateSettings;
        public GestureSettings GestureSettings;
        public HitPointBarSettings HitPointBarSettings;
        public NavigationSettings NavigationSettings;
        public TextPopupSettings TextPopupSettings;
        public PlayerSettings PlayerSettings;
        public ViewSettings ViewSettings;

        /// <summary>
        /// Builds a new array on each read, holding eleven of the serialized objects; these are
        /// what this class exposes through ISynchronizedState.
        /// </summary>
        public ISynchronizedData[] Data => new ISynchronizedData[]
        {
            PlayerInitialStateSettings, GestureSettings, HitPointBarSettings, NavigationSettings,
            TextPopupSettings, ModificatorConfigRegistry, ShootEffectBindingRegistry,
            SkillEffectBindingRegistry, HitEffectBindingRegistry, WeaponModelBindingRegistry,
            PowerupEffectBindingRegistry
        };

        public override void InstallBindings()
        {
            BindWithAllInterfaces(PlayerInitialStateSettings);
            BindWithAllInterfaces(GestureSettings);
            BindWithAllInterfaces(HitPointBarSettings);
            BindWithAllInterfaces(NavigationSettings);
            BindWithAllInterfaces(TextPopupSettings);
            BindWithAllInterfaces(ModificatorConfigRegistry);
            BindWithAllInterfaces(TileTextureRegistry);
            BindWithAllInterfaces(LanguageDataRegistry);
            BindWithAllInterfaces(CommSettings);

            // Apply runs while bindings are still being declared, before anything is resolved from
            // the container.
            ShaderSettings.Apply();
            // All seven registries have the type ViewBindingRegistry, so without ids they could
            // not be told apart. A consumer must name the id in its injection to get the matching
            // registry; for example, the string ShootEffects selects the shoot-effect registry.
            Container.Bind<ViewBindingRegistry>().WithId(InjectionArguments.View.ShootEffects)
                .FromInstance(ShootEffectBindingRegistry);
            Container.Bind<ViewBindingRegistry>().WithId(InjectionArguments.View.SkillEffects)
                .FromInstance(SkillEffectBindingRegistry);
            Container.Bind<ViewBindingRegistry>().WithId(InjectionArguments.View.ScheduledSkillEffects)
                .FromInstance(ScheduledSkillEffectBindingRegistry);
            Container.Bind<ViewBindingRegistry>().WithId(InjectionArguments.View.ScheduledEnemySkillEffects)
                .FromInstance(ScheduledEnemySkillEffectBindingRegistry);
            Container.Bind<ViewBindingRegistry>().WithId(InjectionArguments.View.HitEffects)
                .FromInstance(HitEffectBindingRegistry);
            Container.Bind<ViewBindingRegistry>().WithId(InjectionArguments.View.WeaponModels)
                .FromInstance(WeaponModelBindingRegistry);
            Container.Bind<ViewBindingRegistry>().WithId(InjectionArguments.View.PowerupEffects)
                .FromInstance(PowerupEffectBindingRegistry);

            // These three use the same instance-with-interfaces binding as BindWithAllInterfaces,
            // written out inline.
            Container.BindAllInterfacesAndSelf<PlayerSettings>().FromInstance(PlayerSettings);
            Container.BindAllInterfacesAndSelf<ShaderSettings>().FromInstance(ShaderSettings);
            Container.BindAllInterfacesAndSelf<ViewSettings>().FromInstance(ViewSettings);

            // This is the only type in this installer that the container constructs itself.
            // AsSingle with NonLazy makes one shared instance at startup, and that instance can
            // receive the settings bound above.
            Container.BindAllInterfacesAndSelf<LocalisationService>().AsSingle().NonLazy();
        }

        private void BindWithAllInterfaces<T>(T instance)
        {
            // Every contract, the type itself and each interface, resolves to the one instance
            // passed in.
            Container.BindAllInterfacesAndSelf<T>().FromInstance(instance);
        }
    }
}
