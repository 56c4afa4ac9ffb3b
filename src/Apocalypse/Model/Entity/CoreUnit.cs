/*
 * Models the unit the player controls: a Unit that also carries resources and skills, and keeps a
 * spare hit-point value for network games. The constructor hands the shared blocker flags to the
 * Unit base, then sets up visible range, resources, destination and config id. It also derives
 * IsFunctional from IsAlive and HitPoints. Serialization adds skill instance ids to the base
 * fields that GameEntity fills.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using Apocalypse.Utils;
using UniRx;

namespace Apocalypse.Model.Entity
{
    //游戏核心单位，即玩家操作的游戏角色
    public class CoreUnit : Unit, IHaveResources
    {
        #region 构造函数

        public CoreUnit(FocusPointConfig config, WorldPosition position, ResourceAmount[] resources, NavigationSettings navigationSettings)
            : base(new UnitConstructionParams(config, NavPointFlags, navigationSettings))
        {
            // Visible range is wrapped in a CompositeProperty seeded from the config value.
            VisibleRange = new CompositeProperty(config.VisibleRange);

            // Resources are built here and can be replaced later through SetResources.
            SetResources(resources);
            Destination = position;
            ConfigId = config.Id;

            TempHitPointsInNetworkGame = config.TempHitPointsInNetworkGame;

            // IsFunctional takes whichever source emitted last. A true IsAlive or positive hit
            // points sets it true, and the next emission from the other stream can overwrite it.
            IsFunctional = IsAlive.Select(x => x).Merge(HitPoints.Select(x => x > 0))
                .ToReactiveProperty();
        }

        #endregion

        #region 属性

        /// <summary> 单位技能数组 </summary>
        public UnitSkill[] Skills { get; set; }

        /// <summary>
        /// This value is only copied into the hit points when DebugSetHitpointsInNetworkGame is
        /// called.
        /// </summary>
        public int TempHitPointsInNetworkGame { get; set; }

        /// <summary> 单位携带的资源信息 </summary>
        public ICollection<ReactiveProperty<ResourceAmount>> Resources { get; private set; }

        /// <summary>
        /// Being static, this field is set before any instance constructor runs, so the base
        /// constructor call can use it.
        /// </summary>
        private static readonly NavPointFlags NavPointFlags = NavPointFlags.MoveBlocker | NavPointFlags.WallMoveBlocker;

        #endregion

        #region 函数

        /// <summary> 获取序列化数据 </summary>
        public override GameEntityData GetSerializationData()
        {
            // Skills must be assigned before serializing, because the ids are read straight from
            // that array.
            var data = new CoreUnitData
            {
                SkillInstanceIds = Skills.Select(x => x.InstanceId).ToArray()
            };

            return FillBaseSerializationData(data);
        }

        public INavOccupier NavOccupier { get { return this; } }

        /// <summary> 设置资源 </summary>
        public void SetResources(ResourceAmount[] resources)
        {
            var list = ResourceAmount.GetCompletedList(resources);
            // Each call builds a fresh collection of new reactive wrappers. Subscriptions made to
            // the old items do not follow the new ones.
            Resources = new List<ReactiveProperty<ResourceAmount>>(
                list.Select(x => new ReactiveProperty<ResourceAmount>(x)));
        }

        /// <summary>
        /// Copies TempHitPointsInNetworkGame into MaxHitPoints and refills current hit points to
        /// that maximum.
        /// </summary>
        public void DebugSetHitpointsInNetworkGame()
        {
            MaxHitPoints = TempHitPointsInNetworkGame;
            HitPoints.Value = MaxHitPoints;
        }

        #endregion
    }
}
