/*
 * Receives the OnMuzzleEffect animation event and forwards it to the assigned HumanUnitSkin.
 */
using Apocalypse.Model.Entity;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Entity
{
  public class AnimationEventBridge : Profiler.ProfiledMonoBehaviour
  {
    [SerializeField] protected HumanUnitSkin HumanUnitSkin;

    public void OnMuzzleEffect() //implement in animations
    {
      HumanUnitSkin.OnMuzzleEffect();
    }
  }
}
