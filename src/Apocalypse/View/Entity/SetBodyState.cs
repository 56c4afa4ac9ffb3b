/*
 * An animator state behaviour. On entering its state, it passes the configured body state to
 * whichever HumanUnitSkin and HumanUnitSkin2 components sit on the animator's object or its
 * parents, and updates both when both exist.
 */
using UnityEngine;

namespace Apocalypse.View.Entity
{
    public class SetBodyState : StateMachineBehaviour
    {
        public HumanUnitSkin.AnimationBodyState State;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var skin = animator.gameObject.GetComponentInParent<HumanUnitSkin>();
            if (skin != null)
            {
                skin.SetBodyState(State);
            }

            var skin2 = animator.gameObject.GetComponentInParent<HumanUnitSkin2>();
            if (skin2 != null)
            {
                skin2.SetBodyState(State);
            }
        }
    }
}
