/*
 * Represents a resource place with a small circular footprint and observable resource amounts,
 * exposed through IHaveResources. It builds the same reactive resource collection as
 * ResourceGenerator, but changes in amounts do not change IsAlive. It serializes only the base
 * entity fields.
 */
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using System.Linq;
using UniRx;
using System.Collections.Generic;

namespace Apocalypse.Model.Entity
{
    public class ResourcePlace : GameEntity, IHaveResources
    {
        #region 构造函数

        /// <summary>
        /// It is built with null armor, zero hit points and zero weight, and a 0.3 radius circle.
        /// </summary>
        public ResourcePlace(WorldPosition position, ResourceAmount[] resources, NavigationSettings navigationSettings)
            : base(new EntityConstructionParams(null, 0, position, navigationSettings, 0f, new CircleNavShape(0.3f)))
        {
            var list = ResourceAmount.GetCompletedList(resources);
            // Each entry of the completed list gets its own reactive property, so the TakeResource
            // extension can change amounts in place.
            Resources = new List<ReactiveProperty<ResourceAmount>>(list.Select(x => new ReactiveProperty<ResourceAmount>(x)));
        }

        #endregion
        #region 属性
        /// <summary> 资源 </summary>
        public ICollection<ReactiveProperty<ResourceAmount>> Resources { get; private set; }

        /// <summary>
        /// The entity itself acts as the occupier, because GameEntity implements INavOccupier.
        /// </summary>
        public INavOccupier NavOccupier { get { return this; } }
        #endregion

        #region 函数

        /// <summary> 获取序列化数据 </summary>
        public override GameEntityData GetSerializationData()
        {
            var data = new GameEntityData();
            return FillBaseSerializationData(data);
        }

        #endregion
    }
}
