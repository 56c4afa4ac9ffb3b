/*
 * Zenject signal that carries one Vector3, used to update the skill decal view.
 */
using UnityEngine;
using Zenject;

namespace Apocalypse.Signals
{
    public class UpdateSkillDecalViewSignal : Signal<Vector3>
    {
        public class Trigger : TriggerBase { }
    }
}
