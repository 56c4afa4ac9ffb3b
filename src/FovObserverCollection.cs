/*
 * Builds lists of vision observers, each an entity with a visibility radius, from the world's
 * human, core and drone units and its activator containers, and tests shapes against them.
 * GetObserversForPlayer takes allied units, adds containers and registered extra observers, and
 * caches the result per GameTime tick. Through the kill signal, human units that reach zero lives
 * are recorded with their death time, so they keep observing for a configured delay. Dispose
 * unsubscribes from that signal.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using Apocalypse.Signals;

public class FovObserverCollection : IDisposable
{
    public class Observer
    {
        public GameEntity Entity;
        public float Radius;
    }

    private readonly GameSessionData _session;
    private readonly UnitAlianceManager _unitAlianceManager;
    private readonly World _world;
    private readonly PlayerUnitManager _playerUnitManager;
    private readonly KillUnitSignal _killUnitSignal;
    private readonly GameTime _gameTime;
    private readonly Apocalypse.NetClient.Models.Settings.GameSettings _gameSettings;

    /// <summary>
    /// Maps human units killed with no lives left to the PlayTime of their death. An entry is
    /// removed once the configured delay has passed.
    /// </summary>
    private readonly Dictionary<Unit, float> _deadUnit;
    /// <summary>
    /// Holds observers added through RegisterObserver. They are never removed and appear only in
    /// GetObserversForPlayer.
    /// </summary>
    private readonly List<Observer> _additionalObservers;

    public FovObserverCollection(World world, GameSessionData session, UnitAlianceManager unitAlianceManager,
        PlayerUnitManager playerUnitManager, KillUnitSignal killUnitSignal, GameTime gameTime, Apocalypse.NetClient.Models.Settings.GameSettings gameSettings)
    {
        _session = session;
        _unitAlianceManager = unitAlianceManager;
        _playerUnitManager = playerUnitManager;
        _world = world;
        _killUnitSignal = killUnitSignal;
        _gameTime = gameTime;
        _gameSettings = gameSettings;
        _deadUnit = new Dictionary<Unit, float>();
        _additionalObservers = new List<Observer>();

        _killUnitSignal.Event += OnKillUnitSignal;
    }

    public void Dispose()
    {
        _killUnitSignal.Event -= OnKillUnitSignal;
    }

    private void OnKillUnitSignal(KillUnitSignal.Data data)
    {
        var player = data.DeadUnit as HumanUnit;
        if (player != null && player.LifeCount.Value == 0)
        {
            // The indexer is used instead of Add, so a repeated kill of the same unit overwrites
            // its time rather than throwing.
            _deadUnit[data.DeadUnit] = _gameTime.PlayTime;
        }
    }

    /// <summary>
    /// Starts at -1, so the first call at tick 0 builds the list.
    /// </summary>
    private int _cachedCollectionOnTick = -1;
    private List<Observer> _cachedCollection;

    public List<Observer> GetObserversForPlayer()
    {
        // Within one tick, every caller gets the same list instance. Observers registered later in
        // that tick appear only from the next tick on.
        if (_gameTime.Tick == _cachedCollectionOnTick)
        {
            return _cachedCollection;
        }

        // IsToShowAlianceVisibleArea returns true, so the alliance branch is the one taken.
        var observers = _session.IsToShowAlianceVisibleArea ? GetAlianceObservers() : GetLocalPlayerObservers();
        AddContainerObservers(observers);
        for (int i = 0; i < _additionalObservers.Count; i++)
        {
            observers.Add(_additionalObservers[i]);
        }
        _cachedCollection = observers;
        _cachedCollectionOnTick = _gameTime.Tick;
        return observers;
    }

    public List<Observer> GetAllObservers()
    {
        // Unlike GetObserversForPlayer, this list is rebuilt on every call, has no unit filter and
        // leaves out registered observers.
        var observers = GetAllUnitObservers();
        AddContainerObservers(observers);
        return observers;
    }

    public void RegisterObserver(GameEntity entity, float radius)
    {
        _additionalObservers.Add(new Observer() {Entity = entity, Radius = radius});
    }

    private List<Observer> GetAlianceObservers()
    {
        return GetAllUnitObservers(x => _unitAlianceManager.GetAliance(x) == Aliance.SimpleFriendlyHuman);
    }

    private List<Observer> GetLocalPlayerObservers()
    {
        return GetAllUnitObservers(x => _playerUnitManager.IsPlayerEntity(x));
    }

    private List<Observer> GetAllUnitObservers(Func<GameEntity, bool> predicate = null)
    {
        var observers = new List<Observer>();
        var hasPredicate = predicate != null;
        var sourceList = _world.HumanUnits;
        for (var i = 0; i < sourceList.Count; i++)
        {
            var v = sourceList[i];
            // A dead human unit counts only while it is tracked in _deadUnit. For example, with a
            // delay of 3 and death at PlayTime 10, a call at 12 keeps it. A call at 13.5 removes
            // the entry but still adds the unit this once, and later calls skip it.
            if (v.LifeCount.Value == 0)
            {
                if (_deadUnit.ContainsKey(v))
                {
                    var deathTime = _deadUnit[v];
                    if (_gameTime.PlayTime - deathTime > _gameSettings.DelayUnitLoseFovAfterDeath)
                    {
                        _deadUnit.Remove(v);
                    }
                }
                else
                {
                    continue;
                }
            }

            if (!hasPredicate || predicate(v))
            {
                observers.Add(new Observer()
                {
                    Entity = v,
                    Radius = v.VisibleRange.Value
                });
            }
        }

        var coreUnits = _world.CoreUnits;
        for (var i = 0; i < coreUnits.Count; i++)
        {
            var v = coreUnits[i];
            // Core and drone units observe only while functional, with no death delay.
            if (!v.IsFunctional.Value) continue;

            if (!hasPredicate || predicate(v))
            {
                observers.Add(new Observer()
                {
                    Entity = v,
                    Radius = v.VisibleRange.Value
                });
            }
        }

        var droneUnits = _world.DroneUnits;
        for (var i = 0; i < droneUnits.Count; i++)
        {
            var v = droneUnits[i];
            if (!v.IsFunctional.Value) continue;

            if (!hasPredicate || predicate(v))
            {
                observers.Add(new Observer()
                {
                    Entity = v,
                    Radius = v.VisibleRange.Value
                });
            }
        }

        return observers;
    }

    private void AddContainerObservers(List<Observer> observers)
    {
        for (var i = 0; i < _world.ActivatorContainers.Count; i++)
        {
            var v = _world.ActivatorContainers[i];
            observers.Add(new Observer()
            {
                Entity = v,
                Radius = v.VisibleRange,
            });
        }
    }

    /// <summary>
    /// Returns true at the first observer whose circle, centred on its current position, overlaps
    /// the shape. An empty list yields false.
    /// </summary>
    public static bool IsVisibleForObservers(List<Observer> observers, Apocalypse.Data.IShape shape)
    {
        for (var i = 0; i < observers.Count; i++)
        {
            var observer = observers[i];
            var visibleShape = new WorldRange(observer.Entity.Position.Value, observer.Radius);
            if (visibleShape.OveralpsShape(shape))
            {
                return true;
            }
        }

        return false;
    }
}
