/*
 * Draws a harpoon line from the actor's weapon barrel, or from the actor's raised position, to the
 * hook, driven by the state and hook position that the effect info publishes. Init wires three
 * subscriptions: moving the hook updates the end point, the Harpooned state shows hit particles at
 * the hook, and the Completed state destroys the view. OnUpdate then redraws the line every frame
 * and moves the bullet and the source particles. All subscriptions are tied to this component with
 * AddTo.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using Apocalypse.Model;
using Apocalypse.Commands.Game;
using Apocalypse.Utils;

namespace Apocalypse.View.Effects
{
	public class HarpoonEffectView : Profiler.ProfiledMonoBehaviour
	{
		[SerializeField]
		private Transform _bullet;
		[SerializeField]
		private float _effectHeight= 0.15f;
		[SerializeField]
		private ParticleSystem _sourceParticles;
		[SerializeField]
		private ParticleSystem _hitParticles;

		private Transform _sourceTransform;
	    private Vector3 _endPos;
	    private LineRenderer _line;
	    private Vector3 _pos;
	    private Vector3 _startPos;
	    private Transform _barrelTransform;

		public void Init(HarpoonEffectCommand.EffectInfo effectInfo)
		{
			effectInfo.HarpoonState
				.ObserveOnUpdate()
				.Where(x => x == HarpoonEffectCommand.EffectInfo.State.Completed)
				.ProfiledSubscribe(x => {
				  Destroy(gameObject);
			}, "DestroyHarpoonView").AddTo(this);

			effectInfo.HarpoonState
				.ObserveOnUpdate()
				.Where(x => x == HarpoonEffectCommand.EffectInfo.State.Harpooned)
				.ProfiledSubscribe(
					x => { ShowHitParticles(); }, 
					"OnHarpooned")
				.AddTo(this);
			
			effectInfo.HookPosition
				.ObserveOnUpdate()
				.ProfiledSubscribe(
					x => { _endPos = x.ToVector3() + Vector3.up * _effectHeight; }, 
					"UpdatedHookViewPosition")
				.AddTo(this);
			
			_line = gameObject.GetComponent<LineRenderer> ();
			// Start and hook positions are lifted by _effectHeight; the end point equals the start
			// until the first hook update arrives.
			_startPos = effectInfo.Actor.Position.Value.ToVector3() + Vector3.up * _effectHeight;
			_endPos = _startPos;
			_pos = _startPos;
			
			// Without a weapon the barrel stays null, and the line's start stays fixed at
			// _startPos.
			_barrelTransform = effectInfo.Actor.Weapon.HasValue
				? effectInfo.Actor.Weapon.Value.BarrelTransform
				: null;

			if (_sourceParticles != null)
			{
				_sourceTransform = _sourceParticles.transform;
				if (_barrelTransform != null)
				{
					_sourceTransform.position = _barrelTransform.position;
					_sourceTransform.rotation = Quaternion.LookRotation(effectInfo.Forward.ToVector3());
				}
				else
				{
					_sourceTransform.position = _pos;
				}
				
				_sourceParticles.Play(true);
			}
			if (_bullet != null)
			{
				if (_barrelTransform != null)
				{
					_bullet.position = _barrelTransform.position;
					_bullet.rotation = Quaternion.LookRotation(effectInfo.Forward.ToVector3());
				}
				else
				{
					_bullet.position = _pos;
				}
			}

			// Hit particles stay hidden until the Harpooned state arrives.
			_hitParticles.Stop();
			_hitParticles.gameObject.SetActive(false);
			// OnUpdate is assigned last, after every field it reads has been set.
			Update = OnUpdate;
		}

		private void ShowHitParticles()
		{
			if (_hitParticles == null)
			{
				return;
			}
			
			_hitParticles.transform.position = _endPos;
			// The hit burst faces from the hook back toward the start point.
			_hitParticles.transform.rotation = Quaternion.LookRotation((_startPos - _endPos).normalized);
			_hitParticles.gameObject.SetActive(true);
			_hitParticles.Play(true);
		}

		private void OnUpdate()
	    {
			// The start follows the barrel when there is one; otherwise it keeps its last value.
			_pos = _barrelTransform != null ? _barrelTransform.position : _pos;
			
		    _line.SetPositions(new Vector3[] { _pos, _endPos });
		    
		    if (_bullet != null)
		    {
			    // The bullet sits at the hook end, so it moves with the hook, not with the barrel.
			    _bullet.position = _endPos;
		    }

		    if (_sourceParticles != null)
		    {
			    _sourceTransform.position = _pos;
		    }
	    }

		/// <summary>
		/// Editor gizmos: a red wire sphere marks the line start and a green solid sphere marks the
		/// end.
		/// </summary>
		protected void OnDrawGizmos()
	    {
		    Gizmos.color = new Color(1, 0, 0, 0.5f);
		    Gizmos.DrawWireSphere(_line.GetPosition(0), 0.2f);
		    Gizmos.color = new Color(0, 1, 0, 0.5f);
		    Gizmos.DrawSphere(_line.GetPosition(1), 0.2f);
	    }
	}
}
