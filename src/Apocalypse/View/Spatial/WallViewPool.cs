/*
 * Pools wall views made by the injected factory, passing a size of 20 to the base pool. Views are
 * reparented under the global Walls root both when taken and when returned.
 */
using Apocalypse.Data;
using Apocalypse.Model.Spatial;
using Zenject;
using UnityEngine;

namespace Apocalypse.View.Spatial
{
    public class WallViewPool : ObjectPoolMult<Wall, WallViewBase, IFactory<Wall, WallViewBase>>
    {
        private readonly Transform _container;

        [Inject]
        public WallViewPool(Factory<Wall, WallViewBase> factory, GlobalPoolRootView rootView)
            : base(20, factory)
        {
            _container = rootView.Walls.transform;
        }

        public override WallViewBase GetObject(Wall state)
        {
            var wallView = base.GetObject(state);

            // The factory yields null when a wall has no prefab, so there is nothing to reparent.
            if (wallView == null)
            {
                return null;
            }

            wallView.transform.parent = _container;
            return wallView;
        }

        public override Wall FreeObject(WallViewBase obj)
        {
            // Reparents before the base pool takes the view back.
            obj.transform.parent = _container;
            return base.FreeObject(obj);
        }
    }
}
