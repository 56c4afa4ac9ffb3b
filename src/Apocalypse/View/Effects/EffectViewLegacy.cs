/*
 * Legacy effect base: Init places the effect at a world position and scales it to the diameter, so
 * radius 1.5 gives scale 3.
 */
using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    public class EffectViewLegacy : ProfiledMonoBehaviour {
        public virtual void Init(Vector3 position, float radius) {
            transform.position = position;
            transform.localScale = Vector3.one * radius * 2;
        }
    }
}
