/*
 * Creates the global prefab objects and registers the shared assets assigned to this installer.
 * Every prefab binding is AsSingle and NonLazy, so each prefab is instantiated once when the
 * container starts. The first three are reachable only by their concrete type; the next three are
 * also reachable through all their interfaces. The audio mixer and the structure prefab set are
 * registered as the given assets themselves.
 */
using Apocalypse.Bootstrap.Core;
using Apocalypse.Services.Metrics;
using Apocalypse.Settings.Prefabs;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UnityEngine.Audio;
using Zenject;

namespace Apocalypse.Bootstrap.Global
{
    public class GlobalPrefabs : MonoInstaller
    {
        /* serialized fields */
        public LogPanelViewAdapter DebugPanelView;
        public GoogleAnalyticsAdapter GoogleAnalyticsPrefab;
        public RemoteConfigLoader RemoteConfigLoader;
        public AudioMixer MainMixer;
        public StructurePrefabs StructurePrefabs;
        public ProfiledMonoBehaviourAggeragtor ProfiledMonoBehaviourAggeragtor;
        public ProfileDataReporter ProfileDataReporter;
        public FirebaseInit FirebaseInit;

        /* initialization */
        public override void InstallBindings()
        {
            BindFromPrefabAsSingleNonLazy(DebugPanelView);
            BindFromPrefabAsSingleNonLazy(ProfiledMonoBehaviourAggeragtor);
            BindFromPrefabAsSingleNonLazy(RemoteConfigLoader);
            BindAllInterfacesAsSingleNonLazy(GoogleAnalyticsPrefab);
            BindAllInterfacesAsSingleNonLazy(ProfileDataReporter);
            BindAllInterfacesAsSingleNonLazy(this.FirebaseInit);

            Container.Bind<AudioMixer>().FromInstance(MainMixer);
            Container.Bind<StructurePrefabs>().FromInstance(StructurePrefabs).AsSingle();
        }

        /* helpers */
        private void BindFromPrefabAsSingleNonLazy<T>(T prefab)
            where T : UnityEngine.Object
        {
            Container.Bind<T>().FromPrefab(prefab).AsSingle().NonLazy();
        }

        private void BindAllInterfacesAsSingleNonLazy<T>(T prefab)
            where T : UnityEngine.Object
        {
            // Binding the type and all its interfaces in one AsSingle statement means every
            // interface lookup returns the same instantiated prefab, not a new copy.
            Container.BindAllInterfacesAndSelf<T>().FromPrefab(prefab).AsSingle().NonLazy();
        }
    }
}
