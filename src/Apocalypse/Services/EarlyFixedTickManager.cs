/*
 * On every profiled fixed tick, calls EarlyFixedTick on each unit view in the root's list,
 * skipping entries that are destroyed or inactive in the hierarchy.
 */
using Apocalypse.View.Entity;

namespace Apocalypse.Services
{
    public class EarlyFixedTickManager : ProfiledFixedTickable
    {
        private readonly EntityRootView _root;

        public EarlyFixedTickManager(EntityRootView root)
        {
            _root = root;
        }

        protected override void ProfiledFixedTick()
        {
            for (int i = 0; i < _root.UnitList.Count; i++) {
                var unitView = _root.UnitList[i];
                // Unity's bool conversion is false for both null and destroyed objects.
                if (unitView && unitView.gameObject.activeInHierarchy) {
                    unitView.EarlyFixedTick();
                }
            }
        }
    }
}
