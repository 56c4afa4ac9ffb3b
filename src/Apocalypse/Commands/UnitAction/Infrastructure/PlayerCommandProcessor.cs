/*
 * Turns local player orders and game commands into tick-scheduled work, either straight away after
 * a delay in debug core mode, or by serializing them and sending them to the battle session
 * channel. A command comes back through OnReceiveBattleCommand with a server execution tick.
 * RegisterCommand converts that tick to a client tick and uses the TickScheduler to hand the
 * command to the unit or common processor at that tick. In debug network mode,
 * EmulateServerTickAssignment stands in for the server and loops the packet back locally.
 * Initialize must run before any non-debug send, because both send paths use _channel.
 */
using System;
using System.Linq;
using Apocalypse.Commands;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Services.Network.Service;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using UniRx;
using UnityEngine;

namespace Apocalypse.Commands.UnitAction.Infrastructure {
	/// <summary>
	/// Owns the channel subscription and any pending debug timers, and releases both in Dispose.
	/// </summary>
	public class PlayerCommandProcessor : IDisposable {
		private readonly BattleCommandSerializer _battleCommandSerializer;
		private readonly CommandProcessor _commonCommandProcessor;
		private readonly GameTime _time;
		private readonly Boolean _debug;
		/// <summary>
		/// Holds the debug-mode delay timers, so disposing this processor drops orders whose delay
		/// has not yet run out.
		/// </summary>
		private readonly CompositeDisposable _disposbles;
		private readonly GameSettings _gameSettings;
		private readonly PlayerCommandSerializer _playerCommandSerializer;
		private readonly RandomValueSynchronizer _randomValueSynchronizer;
		private readonly TickService _tickService;
		private readonly NetworkSettings _networkSettings;
		private readonly TickScheduler _tickScheduler;
		private readonly UnitCommandProcessor _unitCommandProcessor;
		/// <summary>
		/// Stays null until Initialize runs, which is why Dispose checks it before unsubscribing.
		/// </summary>
		private BattleSessionChannel _channel;
		private readonly PlayerEfficiencyCounter _tempPlayerEfficiencyCounter;

		public PlayerCommandProcessor(
			UnitCommandProcessor unitCommandProcessor, 
			CommandProcessor commonCommandProcessor,
			GameTime time,
			PlayerCommandSerializer playerCommandSerializer,
			BattleCommandSerializer battleCommandSerializer,
			RandomValueSynchronizer randomValueSynchronizer,
			GameSettings gameSettings,
			TickService tickService,
			NetworkSettings networkSettings,
			TickScheduler tickScheduler,
			PlayerEfficiencyCounter tempPlayerEfficiencyCounter) {
			_unitCommandProcessor = unitCommandProcessor;
			_commonCommandProcessor = commonCommandProcessor;
			_time = time;
			_playerCommandSerializer = playerCommandSerializer;
			_battleCommandSerializer = battleCommandSerializer;
			_randomValueSynchronizer = randomValueSynchronizer;
			_gameSettings = gameSettings;
			_tickService = tickService;
			_networkSettings = networkSettings;
			_tickScheduler = tickScheduler;
			_tempPlayerEfficiencyCounter = tempPlayerEfficiencyCounter;
			this._disposbles = new CompositeDisposable();
		}

		/// <summary>
		/// Unsubscribes before disposing the timers, so no late packet can schedule work after
		/// teardown.
		/// </summary>
		public void Dispose() {
			if (_channel != null) {
				_channel.UnsubscribeOnReceiveCommandPacket(OnReceiveBattleCommand);
			}
			this._disposbles.Dispose();
		}

		public void Initialize(BattleSessionChannel battleSessionChannel) {
			this._channel = battleSessionChannel;
			this._channel.SubscribeOnReceiveCommandPacket(OnReceiveBattleCommand);
			Debug.Log("Subscribed to battle session channel");
		}

		/// <summary>
		/// The efficiency counter records every order, even in debug core mode, where the order
		/// skips serialization and the tick schedule and reaches the unit processor after
		/// DebugDelayUnitOrders seconds.
		/// </summary>
		public void AddPlayerCommand(TeamAction teamAction) {
			_tempPlayerEfficiencyCounter.OnAddPlayerCommand(teamAction);

			if (DebugData.IsDebugCoreMode) {
				Observable
					.Timer(TimeSpan.FromSeconds(_gameSettings.DebugDelayUnitOrders))
					.ProfiledSubscribe(_ => _unitCommandProcessor.AddTeamAction(teamAction), "CommandProcessor.AddPlayerCommand")
					.AddTo(_disposbles);
			} else {
				SendPlayerCommand(teamAction);
			}
		}

		/// <summary>
		/// Mirrors AddPlayerCommand for non-unit commands, but it does not notify the efficiency
		/// counter.
		/// </summary>
		public void AddGameCommand(GameCommand gameCommand) {
			if (DebugData.IsDebugCoreMode) {
				Observable
					.Timer(TimeSpan.FromSeconds(_gameSettings.DebugDelayUnitOrders))
					.ProfiledSubscribe(_ => _commonCommandProcessor.AddCommand(gameCommand), "CommandProcessor.AddGameCommand")
					.AddTo(_disposbles);
			} else {
				SendGameCommand(gameCommand);
			}
		}

		private void SendPlayerCommand(TeamAction teamAction) {
			BattlePlayerCommandPacket packedCommand = _playerCommandSerializer.Serialize(teamAction);
			// SendTick records the newest server tick known when the order left; the server side,
			// or the emulation below, derives ExecutionTick from it.
			packedCommand.SendTick = _tickService.GetLastServerTick();
			// The delay measurement reads Units[0], so a packet sent with measurement enabled
			// needs at least one unit.
			if (DebugData.MeasureCommandDelay.IsEnabled && packedCommand.Units[0] == DebugData.MeasureCommandDelay.Unit.InstanceId) {
				Debug.LogError("SendTick " + packedCommand.SendTick + " (client " + _tickService.GetClientTick(packedCommand.SendTick) + ") / Current client tick " + _time.Tick);
			}
			// Debug network mode never touches _channel and feeds the emulated reply straight into
			// the receive handler.
			if (DebugData.IsDebugNetworkGame) {
				BattleCommandPacket packedCommandEmulatedFromServer = EmulateServerTickAssignment(packedCommand);
				OnReceiveBattleCommand(packedCommandEmulatedFromServer);
			} else {
				_channel.SendBattleCommandPacket(packedCommand);
			}
		}

		private void SendGameCommand(GameCommand gameCommand) {
			BattleCommandPacket packedCommand = _battleCommandSerializer.Serialize(gameCommand);
			packedCommand.SendTick = _tickService.GetLastServerTick();
			if (DebugData.IsDebugNetworkGame) {
				BattleCommandPacket packedCommandEmulatedFromServer = EmulateServerTickAssignment(packedCommand);
				OnReceiveBattleCommand(packedCommandEmulatedFromServer);
			} else {
				_channel.SendBattleCommandPacket(packedCommand);
			}
		}

		private void OnReceiveBattleCommand(BattleCommandPacket packet) {
			// A packet whose ExecutionTick is -1 carries no execution tick and is dropped without
			// scheduling anything.
			if (packet.ExecutionTick == -1) {
				return;
			}

			// Player packets are the subtype that carries team actions; anything else goes through
			// the battle command serializer as a GameCommand.
			var playerCommandPacket = packet as BattlePlayerCommandPacket;
			if (playerCommandPacket != null) {
				TeamAction deserializeTeamAction = _playerCommandSerializer.Deserialize(playerCommandPacket);
			    if (DebugData.MeasureCommandDelay.IsEnabled) {
			        if (deserializeTeamAction.UnitPriorities.Any(x => x.Key.InstanceId == DebugData.MeasureCommandDelay.Unit.InstanceId)) {
			            Debug.LogError("ExecutionTick " + packet.ExecutionTick + " (client " + _tickService.GetClientTick(packet.ExecutionTick) + ") / send tick " + packet.SendTick + ". Current client tick " + _time.Tick);
			        }
			    }
				RegisterCommand(deserializeTeamAction, packet.ExecutionTick);
			} else {
				GameCommand gameCommand = _battleCommandSerializer.Deserialize(packet);
				RegisterCommand(gameCommand, packet.ExecutionTick);
			}
		}

		private void RegisterCommand(TeamAction teamAction, int executionTick) {
			// A positive missed-tick count means the execution tick is already past, and the
			// command can no longer run in lockstep, so this throws rather than apply it late.
			int missedTicks = _tickService.GetMissedTicks(executionTick);
			if (missedTicks > 0) {
				throw new InvalidOperationException(
					"Missed command, ticks: " + missedTicks + ". planned tick " + executionTick + " / " + DebugData.LastPlayedTick
					+ " roundtrip " + DebugData.RoundTrip + " / " + DebugData.MaxRoundTrip + " action "
					+ teamAction);
			}

			int clientTick = _tickService.GetClientTick(executionTick);
			// The closure captures teamAction and the server executionTick, so the random-sync
			// check later runs against the server tick even though scheduling uses the client
			// tick.
			_tickScheduler.ScheduleAtTick(clientTick, () => {
				if (_debug) {
					Debug.LogWarning("Added action: " + teamAction + " " + DebugData.LastPlayedTick);
				}

				_unitCommandProcessor.AddTeamAction(teamAction);
				// The action's ToString text is the identifier passed with the tick to the random
				// value synchronizer.
				_randomValueSynchronizer.VerifyRandomWithCommand(teamAction.ToString(), executionTick);
			});
		}

		/// <summary>
		/// Same flow as the TeamAction overload, but it feeds the common command processor and uses
		/// the command's type name as the random-sync identifier.
		/// </summary>
		private void RegisterCommand(GameCommand gameCommand, int executionTick) {
			int missedTicks = _tickService.GetMissedTicks(executionTick);
			if (missedTicks > 0) {
				throw new InvalidOperationException(
					"Missed command, ticks: " + missedTicks + ". planned tick " + executionTick + " / " + DebugData.LastPlayedTick
					+ " roundtrip " + DebugData.RoundTrip + " / " + DebugData.MaxRoundTrip + " action "
					+ gameCommand);
			}

			int clientTick = _tickService.GetClientTick(executionTick);
			_tickScheduler.ScheduleAtTick(clientTick, () => {
				if (_debug) {
					Debug.LogWarning("Added cmd: " + gameCommand + " " + DebugData.LastPlayedTick);
				}

				_commonCommandProcessor.AddCommand(gameCommand);
				_randomValueSynchronizer.VerifyRandomWithCommand(gameCommand.GetType().Name, executionTick);
			});
		}

		/// <summary>
		/// Serializing and deserializing gives a copy, so the caller's packet is never changed, and
		/// the result has been through the same serializer a real server reply would use.
		/// </summary>
		private BattleCommandPacket EmulateServerTickAssignment(BattleCommandPacket packedCommand) {
			var tempSerializer = new NetClient.Network.DefaultSerializer();
			byte[] serializedPacket = tempSerializer.Serialize(packedCommand);
			var clonePacket = tempSerializer.Deserialize<BattleCommandPacket>(serializedPacket);

			// For example, SendTick 500 with DelayPlayerOrderServerTicks 3 gives ExecutionTick
			// 503.
			clonePacket.ExecutionTick = clonePacket.SendTick + _networkSettings.DelayPlayerOrderServerTicks;

			// The edited clone is round-tripped once more, so the returned packet is itself a
			// freshly deserialized object.
			byte[] serializedClonePacket = tempSerializer.Serialize(clonePacket);
			var deserializedClonePacket = tempSerializer.Deserialize<BattleCommandPacket>(serializedClonePacket);
			return deserializedClonePacket;
		}
	}
}
