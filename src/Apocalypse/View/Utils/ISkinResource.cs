/*
 * Skin component used by the resource pool. It carries a resource id and a preload amount, with
 * Init and Free calls around each use.
 */
using Apocalypse.View.Entity;

namespace Apocalypse.View.Utils
{
    public interface ISkinResource<in TModel> : IComponentSkin
    {
        string ResourceId { get; }

        int PreloadAmount { get; }

        void Init(string resourceId, TModel model);

        void Free();
    }
}
