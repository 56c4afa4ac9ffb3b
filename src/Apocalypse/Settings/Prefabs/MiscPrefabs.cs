/*
 * Registers the shared vision collider, screen blocker and field-of-view plane prefabs with a
 * Zenject container. VisionCollider is bound both as a single instance and through its factory, so
 * callers can take the shared one or spawn new copies.
 */
using System;
using Apocalypse.Navigation;
using Apocalypse.View.Lightning;
using Zenject;
using Object = UnityEngine.Object;
using Apocalypse.Setup;

namespace Apocalypse.Settings.Prefabs
{
    [Serializable]
    public class MiscPrefabs : IPrefabs, ICustomSetupLogic
    {
        public VisionCollider VisionCollider;
        public ScreenBlocker ScreenBlocker;
        public FovPlane FovPlanePrefab;

        public void RegisterCustom(DiContainer container)
        {
            ToSinglePrefab<VisionCollider>(container, VisionCollider.gameObject);
            ToSinglePrefab<ScreenBlocker>(container, ScreenBlocker.gameObject);
            ToSinglePrefab<FovPlane>(container, FovPlanePrefab);
            container.BindFactory<VisionCollider, VisionCollider.Factory>().FromPrefab(VisionCollider.gameObject);
        }

        /// <summary>
        /// Binds T to one instance made from the prefab, which every later request for T shares.
        /// </summary>
        private static void ToSinglePrefab<T>(IBinder container, Object prefab)
        {
            container.Bind<T>().FromPrefab(prefab).AsSingle();
        }
    }
}
