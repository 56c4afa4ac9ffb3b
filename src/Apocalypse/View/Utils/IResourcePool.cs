/*
 * Pool that creates skins from a resource id and model and takes them back.
 */
namespace Apocalypse.View.Utils
{
    public interface IResourcePool<TSkin, TModel> where TSkin : ISkinResource<TModel>
    {
        TSkin Create(string resourceId, TModel model);
        void Free(TSkin skin);
    }
}
