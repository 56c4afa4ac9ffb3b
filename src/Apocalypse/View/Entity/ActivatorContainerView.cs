/*
 * Unity view for an ActivatorContainer. It shows a countdown until the container appears, then
 * reveals it once, and greys it out when the container-activated signal names this container.
 * Selecting it fires the selected signal with the entity. Construct must run before Init and
 * updates, since it wires the signals and the update hook.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;
using Zenject;
using Observable = UniRx.Observable;
using Apocalypse.Model;

namespace Apocalypse.View.Entity
{
  public class ActivatorContainerView : ProfiledMonoBehaviour, ISelectableView, IEntityView
  {
    [SerializeField] private DynamicLight _light;
    [SerializeField] private TextMesh _timerText;
    [SerializeField] private GameObject _appearedContainer;
    private ActivatorContainer _entity;
    private ActivatorContainerSelectedSignal.Trigger _selectedSignal;
    private ContainerActivatedSignal _containerActivatedSignal;
    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    private bool _isAppeared;
    private GameTime _gameTime;

    public GameEntity Entity { get { return _entity; } }

    public void Select()
    {
      _selectedSignal.Fire(_entity);
    }

    [Inject]
    public void Construct(
      ActivatorContainerSelectedSignal.Trigger selectedSignal,
      ContainerActivatedSignal containerActivatedSignal,
      GameTime gameTime)
    {
      _selectedSignal = selectedSignal;
      _gameTime = gameTime;
      _containerActivatedSignal = containerActivatedSignal;
      // Subscribed here and removed in OnDestroy, so destroyed views stop reacting.
      _containerActivatedSignal.Event += OnContainerActivated;
      Update = OnUpdate;
    }

    protected override void OnDestroy()
    {
      _containerActivatedSignal.Event -= OnContainerActivated;
      _disposables.Dispose();
      base.OnDestroy();
    }

    public void Init(ActivatorContainer entity)
    {
      _entity = entity;
      // The light radius follows the entity's visible range.
      _light.LightRadius = entity.VisibleRange;
      _light.EnableRendering(true);
    }

    private void OnUpdate()
    {
      // When TicksToAppear equals int.MaxValue, the frame does nothing, so neither the timer nor
      // the container changes.
      if (_entity.TicksToAppear == int.MaxValue)
      {
        return;
      }
      // hide container
      if (_entity.TicksToAppear > 0)
      {
        var seconds = _gameTime.ConstantTickTime;
        // Seconds are rounded up: a tick time of 0.1 s and 125 ticks give 12.5, shown as "00:13".
        // TimeSpan.Minutes wraps at 60, so 3700 s shows "01:40".
        var timeSpan = TimeSpan.FromSeconds(Mathf.CeilToInt(seconds * _entity.TicksToAppear));
        _timerText.text = $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
        return;
      }
      // proccess container
      if (!_isAppeared)
      {
        _timerText.text = "Container";
        _appearedContainer.SetActive(true);
        _isAppeared = true;
      }
    }

    private void OnContainerActivated(ContainerActivatedSignal.Data data)
    {
      // The signal is shared by all containers, so only events for this entity's reference are
      // handled.
      if (data.Container != _entity) return;

      _timerText.text = "activated";
      _timerText.color = Color.gray;

      _appearedContainer.SetActive(false);
    }
  }
}
