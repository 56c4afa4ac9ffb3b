/*
 * Zenject-injected pool of StructureView instances, parented under the global pool root's
 * Structures transform.
 */
using Apocalypse.Data;
using Apocalypse.Model.Spatial;
using Zenject;
using Apocalypse.View.Utils;

namespace Apocalypse.View.Spatial
{
    public class StructureViewPool : ResourcePool<StructureView, Structure>
    {
        [Inject]
        public StructureViewPool(DiContainer container, Apocalypse.Utils.ILogger logger, GlobalPoolRootView rootView)
            : base(container, "Structures", 10, logger, rootView.Structures.transform, true)
        {

        }
    }
}
