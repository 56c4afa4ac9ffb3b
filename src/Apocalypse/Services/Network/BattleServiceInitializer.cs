/*
 * Wires the battle's network services to their channels. Initialize stores a ready callback that
 * the tick service raises once ticks are established. It then fetches each channel from the shared
 * NetworkChannels registry and passes it to the matching service. Dispose removes the callback
 * subscription and tells the random value synchronizer the battle is over. NetworkChannels must
 * already hold its channels when Initialize runs. The battle session channel goes to three
 * services, and the dump channel is shared by two.
 */
using System;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Services.Network.Service;

namespace Apocalypse.Services.Network
{
    public class BattleServiceInitializer : IDisposable
    {
        private readonly NetworkChannels _networkChannels;
        private readonly PlayerCommandProcessor _playerCommandProcessor;
        private readonly TickService _tickService;
        private readonly DumpStateService _dumpStateService;
        private readonly BattleRoomService _battleRoomService;
        private readonly DumpRaycastService _dumpRaycastService;
        private readonly RandomValueSynchronizer _randomValueSynchronizer;
        private Action _onReady;
        
        public BattleServiceInitializer(
            NetworkChannels networkChannels,
            PlayerCommandProcessor playerCommandProcessor,
            TickService tickService,
            RandomValueSynchronizer randomValueSynchronizer,
            DumpStateService dumpStateService,
            DumpRaycastService dumpRaycastService,
            BattleRoomService battleRoomService
        )
        {
            _networkChannels = networkChannels;
            _playerCommandProcessor = playerCommandProcessor;
            _tickService = tickService;
            _randomValueSynchronizer = randomValueSynchronizer;
            _dumpStateService = dumpStateService;
            _dumpRaycastService = dumpRaycastService;
            _battleRoomService = battleRoomService;
        }
        
        public void Dispose()
        {
            _randomValueSynchronizer.DisposeAfterBattle(GetChannel<BattleSessionChannel>());
            // If Initialize never ran, _onReady is null, and removing null from an event leaves
            // the event unchanged.
            _tickService.OnTicksEstablished -= _onReady;
        }

        public void Initialize(Action onReady)
        {
            _onReady = onReady;
            // The handler is attached before any service is initialized, so an OnTicksEstablished
            // raised from within those calls still reaches it. Keeping the delegate in a field
            // lets Dispose remove exactly this one.
            _tickService.OnTicksEstablished += _onReady;
            _randomValueSynchronizer.InitializeForBattle(GetChannel<BattleSessionChannel>());
            _playerCommandProcessor.Initialize(GetChannel<BattleSessionChannel>());
            _tickService.Initialize(GetChannel<GameTickChannel>());
            _dumpStateService.Initialize(GetChannel<DumpStateChannel>());
            _dumpRaycastService.Initialize(GetChannel<DumpStateChannel>());
            _battleRoomService.Initialize(GetChannel<BattleSessionChannel>());
        }

        /// <summary>
        /// Returns the first registered channel of type T, or null if NetworkChannels holds none.
        /// </summary>
        private T GetChannel<T>() where T : class
        {
            return _networkChannels.GetChannel<T>();
        }
    }
}
