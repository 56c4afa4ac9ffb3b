/*
 * Spins its object each frame around a local axis at _rotateSpeed degrees per second. A nonzero
 * _sinTimeFactor scales this by sin(time × factor), so the spin swings back and forth; for
 * example, speed 90 with factor 0 turns a steady 90° per second.
 */
using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.View.Utils
{
	public class Rotate : ProfiledMonoBehaviour
	{
		[SerializeField]
		private float _sinTimeFactor;
		[SerializeField]
		private Vector3 _rotateAroundVector = Vector3.up;
		[SerializeField]
		private float _rotateSpeed = 1f;

		void Awake()
		{
			Update = OnUpdate;
		}

		void OnUpdate()
		{
			var dr = _rotateSpeed * Time.deltaTime * (Mathf.Approximately(_sinTimeFactor, 0f) ? 1 : Mathf.Sin(Time.time * _sinTimeFactor));
			transform.Rotate(_rotateAroundVector, dr);
		}
	}
}
