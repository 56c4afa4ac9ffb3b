/*
 * Represents a resource point on the map with a small circular footprint and a collection of
 * observable resource amounts. It exposes the collection through IHaveResources. Any change to an
 * entry recomputes IsAlive, which becomes false once every amount is zero or below. It also serves
 * as its own navigation occupier.
 */
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.Navigation;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using Apocalypse.Utils;
using System.Linq;
using UniRx;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Data;

namespace Apocalypse.Model.Entity
{
    //资源点
    public class ResourceGenerator : GameEntity, IHaveResources
    {
        #region 构造函数

        /// <summary>
        /// It is built with null armor, zero hit points and zero weight, and occupies a circle of
        /// radius 0.3.
        /// </summary>
        public ResourceGenerator(WorldPosition position, ResourceAmount[] resources, NavigationSettings navigationSettings)
            : base(new EntityConstructionParams(null, 0, position, navigationSettings, 0f, new CircleNavShape(0.3f)))
        {
            var list = ResourceAmount.GetCompletedList(resources);
            Resources = new List<ReactiveProperty<ResourceAmount>>(list.Select(x => new ReactiveProperty<ResourceAmount>(x)));

            foreach (var item in Resources)
            {
                // IsAlive is recalculated across all entries each time any one of them changes, so
                // draining the last resource marks the generator as not alive.
                item.ProfiledSubscribe(x =>
                {
                    this.IsAlive.Value = IsThereAnyResource();
                }, "ResourceGenerator.Resources");
            }
        }

        #endregion

        #region 属性

        /// <summary> 资源信息 </summary>
        public ICollection<ReactiveProperty<ResourceAmount>> Resources { get; private set; }

        /// <summary>
        /// The entity is its own occupier, since GameEntity implements INavOccupier.
        /// </summary>
        public INavOccupier NavOccupier { get { return this; } }

        #endregion

        #region 函数

        /// <summary> 获取序列化数据 </summary>
        public override GameEntityData GetSerializationData()
        {
            // A plain GameEntityData is used, so only the base fields are written and the
            // resources are not.
            var data = new GameEntityData();
            return FillBaseSerializationData(data);
        }

        /// <summary> 判断是否有资源 </summary>
        public bool IsThereAnyResource()
        {
            // This is false when the collection is empty or when every amount is zero or below.
            return Resources.Any(x => x.Value.Amount > 0);
        }

        #endregion
    }
}
