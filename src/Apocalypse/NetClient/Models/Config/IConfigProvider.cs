/*
 * Generic store of IConfig entries, filled through SetData, then enumerated or looked up by string
 * id.
 */
using System.Collections.Generic;

namespace Apocalypse.NetClient.Models.Config
{
    public interface IConfigProvider<T> where T : IConfig
    {
        IEnumerator<T> GetEnumerator();

        T GetById(string id);

        void SetData(List<T> data);
    }
}
