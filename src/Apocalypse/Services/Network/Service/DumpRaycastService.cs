/*
 * Builds one DumpRaycastData per cast through CreateData, which returns null unless a channel is
 * set, a dumping session is open and raycast dumps are enabled. Each overload adds its own hit
 * details only to a non-null record, and Send skips null, so outside a session both calls do
 * nothing. Records from both overloads are numbered by one shared counter.
 */
using System;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Network.Channels;
using UnityEngine;

namespace Apocalypse.Services.Network.Service
{
    /// <summary>
    /// Sends each bullet ray cast, with what it hit, on the dump topic while the state is being
    /// dumped and NetworkSettings.DumpRaycasts is set, so that the server can find where two
    /// clients' casts part.
    /// </summary>
    public class DumpRaycastService
    {
        /// <summary>
        /// Stored as RaycastTypeIndex so that the server can tell physics casts from entity casts.
        /// </summary>
        private const int PhysicsRaycastType = 0;
        private const int EntityRaycastType = 1;

        private readonly DumpStateService _dumpStateService;
        private readonly GameSessionData _gameSessionData;
        private readonly NetworkSettings _networkSettings;
        private DumpStateChannel _channel;
        /// <summary>
        /// Grows by one for each record created, across both overloads and across sessions, because
        /// nothing resets it.
        /// </summary>
        private int _index;

        public DumpRaycastService(DumpStateService dumpStateService, GameSessionData gameSessionData, NetworkSettings networkSettings)
        {
            _dumpStateService = dumpStateService;
            _gameSessionData = gameSessionData;
            _networkSettings = networkSettings;
        }

        /// <summary>
        /// Until this runs, CreateData returns null and no cast is sent.
        /// </summary>
        public void Initialize(DumpStateChannel channel)
        {
            _channel = channel;
        }

        public void DumpRaycastInfo(Vector3 startPoint, Vector3 vector, float maxDistance, RaycastHit? hit)
        {
            var data = CreateData(startPoint, vector, maxDistance, PhysicsRaycastType);
            if (data != null && hit.HasValue)
            {
                // A cast without a hit is still sent, with HitInfoPoint and HitInfoPosition left
                // unset.
                data.HitInfoPoint = ToFloat3(hit.Value.point);
                // A hit with no transform keeps its point but is sent with a null position.
                data.HitInfoPosition = hit.Value.transform != null ? ToFloat3(hit.Value.transform.position) : null;
            }

            Send(data);
        }

        public void DumpRaycastInfo(Vector3 startPoint, Vector3 vector, float maxDistance, GameEntity[] entities, INavObstacle[] walls)
        {
            var data = CreateData(startPoint, vector, maxDistance, EntityRaycastType);
            if (data != null)
            {
                // Only the InstanceId values are kept, in the order the arrays give them.
                data.Entities = entities.Select(x => x.InstanceId).ToArray();
                data.Walls = walls.Select(x => x.InstanceId).ToArray();
            }

            Send(data);
        }

        private DumpRaycastData CreateData(Vector3 startPoint, Vector3 vector, float maxDistance, int raycastType)
        {
            if (_channel == null || !_dumpStateService.IsDumping || !_networkSettings.DumpRaycasts)
            {
                return null;
            }

            return new DumpRaycastData
            {
                Index = _index++,
                StartPoint = ToFloat3(startPoint),
                Vector = ToFloat3(vector),
                MaxDistance = maxDistance,
                RaycastTypeIndex = raycastType
            };
        }

        private void Send(DumpRaycastData data)
        {
            if (data != null)
            {
                _channel.SendMessage(new DumpBattleRaycastPacket
                {
                    PlayerId = _gameSessionData.PlayerId,
                    GameId = _gameSessionData.GameId,
                    DumpRaycastData = data
                });
            }
        }

        private static Float3 ToFloat3(Vector3 vector)
        {
            return new Float3(vector.x, vector.y, vector.z);
        }
    }
}
