/*
 * Legacy heal effect that destroys its GameObject ShowingTime seconds (3 by default) after Awake.
 */
using UnityEngine;

namespace Apocalypse.View.Effects
{
    public class HealViewLegacy : EffectViewLegacy {
        public float ShowingTime = 3;

        public void Awake() {
            Destroy(gameObject, ShowingTime);
        }
    }
}
