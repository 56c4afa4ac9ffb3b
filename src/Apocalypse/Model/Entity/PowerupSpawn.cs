/*
 * Represents resources left behind on the map, typically dropped on death, as an entity with a
 * small circular footprint. Each resource entry is wrapped in a reactive property. Any change to
 * an entry recomputes IsAlive, so the entity counts as alive only while some entry still has a
 * positive amount.
 */
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.Navigation;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using System.Linq;
using Apocalypse.Utils;
using UniRx;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Data;

namespace Apocalypse.Model.Entity
{
    /// <summary> 死亡资源 </summary>
    public class PowerupSpawn : GameEntity
    {
        #region 构造函数

        /// <summary>
        /// The base params give null armor, 0 hit points and weight 0, with a fixed circle shape of
        /// radius 0.3.
        /// </summary>
        public PowerupSpawn(WorldPosition position, ResourceAmount[] resources, NavigationSettings navigationSettings)
            : base(new EntityConstructionParams(null, 0, position, navigationSettings, 0f, new CircleNavShape(0.3f)))
        {
            var list = ResourceAmount.GetCompletedList(resources);
            // The completed list is wrapped entry by entry so each amount can be observed and
            // changed on its own.
            Resources = new List<ReactiveProperty<ResourceAmount>>(list.Select(x => new ReactiveProperty<ResourceAmount>(x)));

            foreach (var item in Resources)
            {
                item.ProfiledSubscribe(x =>
                {
                    // Every change to any entry rechecks the whole collection. Taking the last
                    // unit of the last resource sets IsAlive to false.
                    this.IsAlive.Value = IsThereAnyResource();
                }, "PowerupSpawn.Resources");
            }
        }

        #endregion

        #region 属性

        /// <summary> 资源 </summary>
        public ICollection<ReactiveProperty<ResourceAmount>> Resources { get; private set; }

        #endregion

        #region 函数

        /// <summary> 获取序列化数据 </summary>
        public override GameEntityData GetSerializationData()
        {
            // Only the base entity fields are serialized; the resource amounts are not written.
            var data = new PowerupSpawnData();
            return FillBaseSerializationData(data);
        }

        /// <summary> 判断是否有任意任意资源 </summary>
        public bool IsThereAnyResource()
        {
            // This is true if at least one entry has a positive amount. An empty collection gives
            // false.
            return Resources.Any(x => x.Value.Amount > 0);
        }

        #endregion
    }
}
