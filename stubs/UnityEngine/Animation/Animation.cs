// Stand-in for the Unity engine: Animator, Animation and state machine behaviours; there is no controller asset, nothing animates.
namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
    }

    public struct AnimatorStateInfo
    {
    }

    public class Animator : Behaviour
    {
        public bool isInitialized => isActiveAndEnabled;

        // No controller asset is loaded, so it declares no parameters.
        public AnimatorControllerParameter[] parameters => new AnimatorControllerParameter[0];

        public void SetTrigger(string name)
        {
        }

        public void ResetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetInteger(string name, int value)
        {
        }

        public void Play(string stateName)
        {
        }
    }

    public sealed class Animation : Behaviour
    {
        public bool Play(PlayMode mode = PlayMode.StopSameLayer)
        {
            return false;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
