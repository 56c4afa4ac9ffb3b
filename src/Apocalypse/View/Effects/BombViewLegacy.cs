/*
 * Legacy bomb effect that destroys its own GameObject ShowingTime seconds (3 by default) after
 * Awake.
 */
using UnityEngine;

namespace Apocalypse.View.Effects
{
    public class BombViewLegacy : EffectViewLegacy {
        public float ShowingTime = 3;

        public void Awake() {
            Destroy(gameObject, ShowingTime);
        }
    }
}
