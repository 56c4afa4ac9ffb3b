/*
 * Represents a supply point that holds a powerup and can be moved and reused. It occupies a circle
 * of the configured powerup radius, and Range is a matching world range kept centred on Position.
 * Activate turns CanBeActivated off, and Respawn moves the point and turns it back on. The nested
 * Factory builds places either from a powerup object or from a powerup id looked up in the
 * repository.
 */
using System;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using UniRx;
using UnityEngine;
using Zenject;
using Apocalypse.Navigation;

namespace Apocalypse.Model.Entity
{
    /// <summary>
    /// 物资点
    /// </summary>
    public class PowerupPlace : GameEntity
    {
        #region 属性
        /// <summary> 能力效果的范围 </summary>
        public WorldRange Range { get; private set; }

        /// <summary> 能力 </summary>
        public IPowerup Powerup { get; private set; }

        /// <summary> 是否是迷雾区范围外的固定位置 </summary>
        public bool IsFixedPoint { get; set; }

        /// <summary> 能够激活能力 </summary>
        public readonly BoolReactiveProperty CanBeActivated = new BoolReactiveProperty(true);

        #endregion

        #region 函数

        /// <summary> 获取序列化数据 </summary>
        public override GameEntityData GetSerializationData()
        {
            // Only the base entity fields are serialized; the powerup and range are not written.
            var data = new PowerupPlaceData();
            return FillBaseSerializationData(data);
        }

        /// <summary> 移动 </summary>
        private void Move(WorldPosition position)
        {
            Position.Value = position;
            // Range is moved together with Position so the effect area stays centred on the
            // entity.
            Range = Range.Move(position);
        }

        /// <summary> 激活 </summary>
        public void Activate()
        {
            // Activation only clears the flag. It stays off until Respawn sets it again.
            CanBeActivated.Value = false;
        }

        /// <summary> 改变位置后重生 </summary>
        public void Respawn(WorldPosition position)
        {
            // The move happens before the flag is re-enabled, so anything reacting to
            // CanBeActivated becoming true already sees the new position.
            Move(position);
            CanBeActivated.Value = true;
        }
        #endregion
        /// <summary>
        /// The nav shape and Range both use PowerupRadius, so the occupied circle matches the
        /// effect area.
        /// </summary>
        public PowerupPlace(WorldPosition position, IPowerup powerup, NavigationSettings navigationSettings, LevelGeometrySettings geometrySettings)
            : base(new EntityConstructionParams(null, 0, position, navigationSettings, 0f, new CircleNavShape(geometrySettings.PowerupRadius)))
        {
            Range = new WorldRange(position, geometrySettings.PowerupRadius);
            Powerup = powerup;
        }
        
        /// <summary>
        /// This is a Zenject factory. Create(powerup, position) builds the place and fills the
        /// remaining constructor arguments from the container.
        /// </summary>
        public class Factory : Factory<IPowerup, WorldPosition, PowerupPlace>
        {
            private readonly PowerupRepository _powerupRepository;

            public Factory(PowerupRepository powerupRepository)
            {
                _powerupRepository = powerupRepository;
            }

            public PowerupPlace Create(string powerupId, WorldPosition position)
            {
                // The id is turned into a powerup by the repository, and construction is then
                // passed to the typed Create overload.
                var powerup = _powerupRepository.Generate(powerupId);
                return Create(powerup, position);
            }
        }
    }
}
