/*
 * Plays weapon shot effects one frame after they are requested. When the weapon has a hit effect,
 * it spawns that hit effect a delay after the shot effect completes. Next-frame subscriptions live
 * in a CompositeDisposable, and pending hit-effect subscriptions are kept per ShootData. Dispose
 * cancels both, so nothing fires after the owner is torn down.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;

namespace Apocalypse.View.Effects
{
  public class ShootEffectVisualizer : IDisposable
  {
    private readonly EffectFactory _effectFactory;
    private readonly CompositeDisposable _disposables;
    /// <summary>
    /// Holds the pending hit-effect subscription for each shot; the callback removes its own entry
    /// once the hit effect is created.
    /// </summary>
    private Dictionary<ShootData, IDisposable> _delayedEvents = new Dictionary<ShootData, IDisposable>();

    public ShootEffectVisualizer(EffectFactory effectFactory)
    {
      _effectFactory = effectFactory;
      _disposables = new CompositeDisposable();      
    }

    public void Dispose()
    {
      // Pending hit effects are cancelled first, then the composite, which also cancels shot
      // effects still waiting for their frame.
      foreach (var disposable in _delayedEvents.Values)
      {
        disposable.Dispose();
      }
      _delayedEvents.Clear();
      _disposables.Dispose();
    }

    public void CreateShootEffectFor(Weapon weapon, ShootData shootData)
    {
      // Deferring to the next frame means a Dispose in the same frame cancels the shot before any
      // effect is created.
      Observable.NextFrame().ProfiledSubscribe(_ => ShootEffectImplementation(weapon, shootData), "CreateShootEffect")
        .AddTo(_disposables);
    }

    private void ShootEffectImplementation(Weapon weapon, ShootData shootData)
    {
      // The target is flattened to the attacker's height so the effect travels level: an attacker
      // at y 1.2 and a target (5, 0, 3) give (5, 1.2, 3).
      shootData.TargetPoint = new Vector3(shootData.TargetPoint.x, shootData.AttackerPoint.y, shootData.TargetPoint.z);
      var shootEffect = _effectFactory.CreateShootEffect(weapon.ConfigId, shootData);
      if (_effectFactory.IsThereHitEffectForEntity(weapon.ConfigId))
      {
        var observable = shootEffect.OnEffectCompleteAsObservable();
        var disposable = observable
          .Delay(System.TimeSpan.FromSeconds(weapon.AreaOfEffectParameter2), Scheduler.MainThread)
          .ProfiledSubscribe(_ =>
          {
            _effectFactory.CreateHitEffectForEntity(weapon.ConfigId, new HitData()
            {
              AttackerPoint = shootData.AttackerPoint,
              Radius = weapon.AreaOfEffectParameter1,
              TargetPoint = shootData.TargetPoint
            });
            // Looks up the subscription by the same shootData, so the assignment below must have
            // stored it before this callback runs.
            _delayedEvents[shootData].Dispose();
            _delayedEvents.Remove(shootData);
          }, "CreateShootEffectFor.onEndShootEffect");
        _delayedEvents[shootData] = disposable;
      }
    }
  }
}
