/*
 * Unity view for an ActivatableMechanism. Init sizes the activation-radius marker, destroys the
 * object when the entity dies, follows local-player visibility and resets the animator. OnUpdate
 * fires the activate trigger on a change into IsActivated. It also latches a ready flag once
 * TicksToAppear reaches zero.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Services.Network;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;
using Apocalypse.Utils;

namespace Apocalypse.View.Entity
{
  public class ActivatableMechanismView : ProfiledMonoBehaviour 
  {
    private const string ActivateTrigger = "ActivateTrigger";
    private const string ResetTrigger = "ResetTrigger";
    [SerializeField] private Transform _activationRadiusTransform;
    private ActivatableMechanism _entity;
    private bool _isReadyToActivate;
    private Animator _animator;
    private ActivatableMechanismState _lastState;

    protected void Awake()
    {
      // Hooks OnUpdate into the inherited Update member; OnUpdate reads _entity, which Init sets.
      Update = OnUpdate;
      _animator = GetComponentInChildren<Animator>();
    }

    public void Init(ActivatableMechanism entity)
    {
      _entity = entity;
      // The scale is the diameter: an activation radius of 3 gives a scale of 6 on each axis.
      _activationRadiusTransform.localScale = Vector3.one * _entity.ActivateTriggers.ActivateInRadius * 2;
      // Both reactions are deferred to the update loop and end with this component through
      // AddTo(this).
      _entity.IsAlive.Where(x => !x).ObserveOnUpdate().ProfiledSubscribe(x => Destroy(gameObject), "ActivatableMechanismView.Destroy").AddTo(this);
      _entity.IsVisibleForLocalPlayer.ObserveOnUpdate().ProfiledSubscribe(x => gameObject.SetActive(x), "ActivatableMechanismView.SetActive").AddTo(this);

      if (_animator != null)
      {
        _animator.SetTrigger(ResetTrigger);
      }
      // Seeding with the current state means a mechanism that is already activated at Init does
      // not replay the activate animation.
      _lastState = _entity.ActivatedState;
    }

    private void OnUpdate()
    {
      if (_entity.ActivatedState == ActivatableMechanismState.IsActivated)
      {
        // The trigger fires only on the first frame the state is IsActivated; later activated
        // frames see _lastState already equal.
        if (_lastState != ActivatableMechanismState.IsActivated)//dirty hack because on load entity is occuring twice
        {
          if (_animator != null)
          {
            _animator.SetTrigger(ActivateTrigger);
          }
        }
      }
      else
      {
        // Once latched, every non-activated frame returns here, and _lastState keeps its last
        // recorded value.
        if (_isReadyToActivate)
        {
          return;
        }
        if (_entity.TicksToAppear == 0)
        {
          if (_isReadyToActivate == false)
          {
            _isReadyToActivate = true;                        
          }
          return;//to prevent changing lastState
        }
      }
      
      // Reached on activated frames and on non-activated frames before TicksToAppear hits 0.
      _lastState = _entity.ActivatedState;
    }

  }
}
