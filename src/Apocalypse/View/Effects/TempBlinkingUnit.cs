/*
 * Temporary component that makes a human unit view blink. It starts in the target visibility,
 * toggles seven times at 300 ms intervals, then destroys itself, and OnDestroy leaves the view in
 * the target state.
 */
using System;
using Apocalypse.View.Entity;
using Apocalypse.View.Profiler;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;

namespace Apocalypse.View.Effects
{
  public class TempBlinkingUnit : ProfiledMonoBehaviour
  {
    private bool _isToBecomeVisible;
    private HumanUnitView _view;

    public void Initialize(bool isToBecomeVisible)
    {
      _view = gameObject.GetComponent<HumanUnitView>();
      _isToBecomeVisible = isToBecomeVisible;

      var isVisibleSwitcher = isToBecomeVisible;
      _view.TempMakeVisibleView(isToBecomeVisible);

      TimeSpan period = TimeSpan.FromMilliseconds(300);
      // Starting visible gives hidden, shown, hidden, shown, hidden, shown, hidden over about 2.1
      // s. Finally then destroys the component, and AddTo(this) ends the subscription if the
      // component is destroyed sooner.
      UniRx.Observable.Interval(period, UniRx.Scheduler.MainThread)
        .Take(7)
        .Finally(() => Destroy(this))
        .ProfiledSubscribe(_ =>
        {
          isVisibleSwitcher = !isVisibleSwitcher;
          _view.TempMakeVisibleView(isVisibleSwitcher);
        }, "TempMakeUnitBlinking")
        .AddTo(this);
    }

    protected override void OnDestroy()
    {
      // After seven toggles the view shows the opposite of the target, and an early destroy can
      // stop at either state, so the target is set again here.
      _view.TempMakeVisibleView(_isToBecomeVisible);
      base.OnDestroy();
    }
  }
}
