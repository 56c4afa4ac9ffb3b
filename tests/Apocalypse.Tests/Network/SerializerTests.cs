using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Api.Configuration;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Network;
using Apocalypse.Services.Network;
using Xunit;

namespace Apocalypse.Tests.Network
{
    public class SerializerTests
    {
        private class ExtendedArmorConfig : ArmorConfig
        {
        }

        private readonly DefaultSerializer _serializer = new DefaultSerializer();

        [Fact]
        public void ConfigurationResponseComesBackWhole()
        {
            var registry = new WeaponConfigRegistry();
            registry.Data.Add(new WeaponConfig { Id = "Weapon_SMG_normal" });
            registry.Data.Add(new WeaponConfig { Id = "Weapon_Rifle_normal" });
            var camera = new CameraSettings { AngleY = 45f, MaxZoom = 12.5f, DebugFreeMovement = true, ObserveScenePosition = new Float3 { X = 1f, Y = 2f, Z = -3f } };
            var response = new ConfigurationResponse
            {
                RequestMessageId = 7,
                Configs = new Dictionary<string, ATransportObject>
                {
                    { typeof(WeaponConfigRegistry).FullName, registry },
                    { typeof(CameraSettings).FullName, camera }
                }
            };

            var read = (ConfigurationResponse) _serializer.Deserialize<ATransportObject>(_serializer.Serialize<ATransportObject>(response));

            Assert.Equal(7u, read.RequestMessageId);
            Assert.Equal(2, read.Configs.Count);
            var readRegistry = Assert.IsType<WeaponConfigRegistry>(read.Configs[typeof(WeaponConfigRegistry).FullName]);
            Assert.Equal(new[] { "Weapon_SMG_normal", "Weapon_Rifle_normal" }, readRegistry.Data.ConvertAll(x => x.Id));
            Assert.Equal("Weapon_Rifle_normal", readRegistry.GetById("Weapon_Rifle_normal").Id);
            var readCamera = Assert.IsType<CameraSettings>(read.Configs[typeof(CameraSettings).FullName]);
            Assert.Equal(45f, readCamera.AngleY);
            Assert.Equal(12.5f, readCamera.MaxZoom);
            Assert.True(readCamera.DebugFreeMovement);
            Assert.Equal(-3f, readCamera.ObserveScenePosition.Z);
        }

        [Fact]
        public void BattleCommandPacketSubtypeComesBackWhole()
        {
            var packet = new PrototypeMoveCommandPacket { SendTick = 200, ExecutionTick = 203, Units = new[] { "u1", "u2" }, PosX = 1.5f, PosY = -2f };

            var read = _serializer.Deserialize<BattleCommandPacket>(_serializer.Serialize<BattleCommandPacket>(packet));

            var move = Assert.IsType<PrototypeMoveCommandPacket>(read);
            Assert.Equal(200, move.SendTick);
            Assert.Equal(203, move.ExecutionTick);
            Assert.Equal(new[] { "u1", "u2" }, move.Units);
            Assert.Equal(1.5f, move.PosX);
            Assert.Equal(-2f, move.PosY);
        }

        [Fact]
        public void UnexpectedSubtypeIsRefused()
        {
            var response = new ConfigurationResponse
            {
                Configs = new Dictionary<string, ATransportObject> { { "armor", new ExtendedArmorConfig { Id = "Armor_Zero" } } }
            };

            var error = Assert.Throws<InvalidOperationException>(() => _serializer.Serialize<ATransportObject>(response));
            Assert.Contains(nameof(ExtendedArmorConfig), error.Message);
        }
    }
}
