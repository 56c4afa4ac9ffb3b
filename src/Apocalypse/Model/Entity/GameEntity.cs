/*
 * Holds the state shared by every placed entity: armor, hit points, position, visibility flags,
 * event ids, weight and a navigation shape. The shape is kept in local coordinates, and the
 * occupancy and cast queries turn world points into local ones by subtracting Position. Hit-point
 * changes all go through the HitPoints reactive property, so subscribers see damage, healing and
 * resurrection. Subclasses build their own data object in GetSerializationData and pass it through
 * FillBaseSerializationData to add the common fields.
 */
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services.Network;
using Apocalypse.Utils;
using UniRx;

namespace Apocalypse.Model.Entity
{
    /// <summary> 游戏实体：单位、装饰物、建筑等 InstanceId：运行时创建的唯一ID，对应的AConfig.Id是类型ID </summary>
    public abstract class GameEntity : INavOccupier, ISerializableModel<GameEntityData>, IConfigurabeModelContract
    {
        /// <summary>
        /// The shape is stored relative to the entity's origin. Every query offsets by
        /// Position.Value first, so moving the entity needs no change to the shape.
        /// </summary>
        private readonly INavShape _navShape;

        #region 构造函数

        protected GameEntity(EntityConstructionParams constructionParams)
        {
            // If the params give no shape, the entity falls back to a single-node shape built from
            // the navigation settings.
            _navShape = constructionParams.NavShape ?? new SingleNodeNavShape(constructionParams.NavigationSettings);

            // This is a placeholder config id made from the runtime type name. Subclasses that
            // know their config overwrite it after the base constructor returns.
            ConfigId = "Temp id " + GetType().Name;

            Armor = new ReactiveProperty<Armor>(constructionParams.Armor);
            // Current and maximum hit points both start from the same constructor value, so a new
            // entity starts at full health.
            HitPoints = new ReactiveProperty<Fixed4X4>(new Fixed4X4(constructionParams.HitPoints));
            Position = new ReactiveProperty<WorldPosition>(constructionParams.Position);
            IsAlive = new ReactiveProperty<bool>(true);
            IsVisibleInUnitAttackCommands = new ReactiveProperty<bool>(false);
            IsVisibleForLocalPlayer = new ReactiveProperty<bool>(false);
            // Every entity starts with a 0.2 radius, which WorldShape uses. Callers can change it
            // afterwards.
            Radius = 0.2f;
            OnHitEventId = constructionParams.OnHitEventId;
            OnMoveEventId = constructionParams.OnMoveEventId;

            MaxHitPoints = constructionParams.HitPoints;
            Weight = constructionParams.Weight;
        }

        #endregion

        #region 属性

        /// <summary> 是否无敌</summary>
        public bool TempIsInvincible { get; set; }

        /// <summary> 是否飞行物体 </summary>
        public bool IsFlyingEntity { get; set; }

        /// <summary> 护甲 </summary>
        public readonly ReactiveProperty<Armor> Armor;

        /// <summary> 最大生命值 </summary>
        public Fixed4X4 MaxHitPoints { get; protected set; }

        /// <summary> 生命值 </summary>
        public readonly ReactiveProperty<Fixed4X4> HitPoints;

        /// <summary> 是否存活 </summary>
        public ReactiveProperty<bool> IsAlive { get; protected set; }

        /// <summary>
        /// Radius is only used by WorldShape and by serialization. Occupancy and collision queries
        /// use the nav shape instead.
        /// </summary>
        public float Radius { get; set; }

        /// <summary> 位置 </summary>
        public ReactiveProperty<WorldPosition> Position { get; private set; }

        /// <summary> 是否为当前玩家可视 </summary>
        public readonly ReactiveProperty<bool> IsVisibleForLocalPlayer;

        /// <summary> 是否对单位的攻击指令可见 </summary>
        public readonly ReactiveProperty<bool> IsVisibleInUnitAttackCommands;

        /// <summary> 影响范围形状 </summary>
        public IShape WorldShape { get { return new WorldRange(Position.Value, Radius); } }

        /// <summary> 占地矩形 </summary>
        public WorldRect Rect { get { return _navShape.LocalRect.Offset(Position.Value); } }

        /// <summary> 点是否被占用 </summary>
        public bool IsPointOccupied(WorldPosition point)
        {
            // Turns the world point into the shape's local space before the shape tests it. For
            // example, a point at (5,0,5) on an entity at (4,0,4) is tested as (1,0,1).
            var localPoint = point - Position.Value;
            return _navShape.IsPointOccupied(localPoint);
        }

        /// <summary> 配置表ID </summary>
        public string ConfigId { get; set; }

        /// <summary> 唯一ID </summary>
        public string InstanceId { get; set; }

        public readonly string OnHitEventId;
        public readonly string OnMoveEventId;

        public readonly float Weight;

        public bool HasManualVisibility;

        #endregion

        #region 函数

        /// <summary> 获取序列化数据 </summary>
        public abstract GameEntityData GetSerializationData();

        /// <summary> 填充序列化数据 </summary>
        protected virtual GameEntityData FillBaseSerializationData(GameEntityData data)
        {
            // This fills the shared fields on the object the subclass made and returns that same
            // object, so subclasses can end with return FillBaseSerializationData(data).
            var position = Position.Value.ToVector3();
            data.ConfigId = ConfigId;
            data.InstanceId = InstanceId;
            // A null armor is written as a fixed text marker instead of an id.
            data.ArmorInstanceId = Armor.Value != null ? Armor.Value.InstanceId : "Null armor data!";
            data.Hitpoints = HitPoints.Value;
            data.MaxHitpoints = MaxHitPoints;
            data.Position = new Float3(position.x, position.y, position.z);
            data.IsAlive = IsAlive.Value;
            data.IsVisibleInAttackCommands = IsVisibleInUnitAttackCommands.Value;
            data.Weight = Weight;
            data.HasManualVisibility = HasManualVisibility;
            data.Radius = Radius;
            return data;
        }

        /// <summary> 点为中心的圆是否碰撞 </summary>
        public bool CircleCast(WorldPosition point, float radius)
        {
            // Like IsPointOccupied, the circle centre is shifted into local space before the shape
            // tests it.
            var localPoint = point - Position.Value;
            return _navShape.CircleCast(localPoint, radius);
        }

        /// <summary> 承受伤害 </summary>
        public float ApplyDamage(float damage)
        {
            // The damage is clamped to the current hit points, so HitPoints never drops below
            // zero. For example, 30 HP and 50 damage applies 30, leaves 0, and returns 30.
            var damageFixed = new Fixed4X4(damage);
            var damageApplied = Fixed4X4.Min(HitPoints.Value, damageFixed);
            // HitPoints is only written, and so only notifies subscribers, when the clamped amount
            // is positive.
            if (damageApplied > 0)
            {
                HitPoints.Value = HitPoints.Value - damageApplied;
            }
            return Fixed4X4.ToFloat(damageApplied);
        }

        /// <summary> 治疗 </summary>
        public float Heal(float amount)
        {
            //活着的单位才能恢复血量
            if (HitPoints.Value == 0)
                return 0f;
            // Healing is capped by the missing health. For example, with max 100, current 90 and
            // an amount of 25, 10 is applied and 10 is returned. At full health it returns 0
            // without writing.
            var healApplied = Fixed4X4.Min(MaxHitPoints - HitPoints.Value, new Fixed4X4(amount));
            if (healApplied == 0)
                return 0f;
            HitPoints.Value = HitPoints.Value + healApplied;
            return Fixed4X4.ToFloat(healApplied);
        }

        /// <summary>
        /// This is the mirror of Heal. It only works when hit points are exactly 0, and then
        /// restores min(MaxHitPoints, amount). For example, max 100 and an amount of 40 leaves 40
        /// HP.
        /// </summary>
        public float Resurrect(float amount)
        {
            //死了的单位才能复活
            if (HitPoints.Value != 0) return 0f;


            var healApplied = Fixed4X4.Min(MaxHitPoints - HitPoints.Value, new Fixed4X4(amount));
            if (healApplied == 0)
                return 0f;
            HitPoints.Value = HitPoints.Value + healApplied;
            return Fixed4X4.ToFloat(healApplied);
        }

        public override string ToString()
        {
            // A missing instance id prints as Undefined-Id, so the text is still readable for
            // entities that have not been given an id yet.
            return string.Format("{0}, {1}, Position: {2}, HitPoints: {3}", GetType().Name, string.IsNullOrEmpty(InstanceId) ? "Undefined-Id" : "Id: " + InstanceId, Position, HitPoints);
        }

        #endregion
    }
}
