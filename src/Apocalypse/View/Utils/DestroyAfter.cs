/*
 * Destroys the whole game object _destroyAfterSeconds after Start runs, then continues with the
 * base Start.
 */
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.View.Utils
{
	public class DestroyAfter : ProfiledMonoBehaviour
	{
		[SerializeField]
		private float _destroyAfterSeconds;

		protected override void Start ()
		{
			Destroy(gameObject, _destroyAfterSeconds);

			base.Start();
		}
	}
}
