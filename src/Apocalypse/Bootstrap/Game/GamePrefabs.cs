/*
 * Hands the scene's three prefab collections to the game-level container. Each is registered as
 * its existing instance under its own type and every interface, then adds its own extra bindings.
 */
using Apocalypse.Setup;
using Apocalypse.Settings.Prefabs;
using Zenject;

namespace Apocalypse.Bootstrap.Game
{
    public class GamePrefabs : MonoInstaller
    {
        /* serialized fields */
        public BuildingPrefabs BuildingPrefabs;
        public UiPrefabs UiPrefabs;
        public MiscPrefabs MiscPrefabs;

        /* initialization */
        public override void InstallBindings()
        {
            BindWithAllInterfaces(BuildingPrefabs);
            BindWithAllInterfaces(UiPrefabs);
            BindWithAllInterfaces(MiscPrefabs);
        }

        /* helpers */
        private void BindWithAllInterfaces<T>(T instance)
            where T: IPrefabs
        {
            // RegisterCustom gets this same container, so any extra bindings an IPrefabs type
            // needs sit beside its main one.
            Container.BindAllInterfacesAndSelf<T>().FromInstance(instance);
            instance.RegisterCustom(Container);
        }
    }
}
