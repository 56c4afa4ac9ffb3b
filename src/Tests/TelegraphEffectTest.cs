/*
 * Manual test that spawns a telegraph effect on each left click. It takes the first
 * TelegraphScheduledEffectView in the scene as a template and hides it. Awake builds the effect's
 * dependencies by hand: a tick service with fixed network timings, a grenade skill and a human
 * unit at the origin. Each clone is constructed and initialised with these objects, then
 * activated.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.Network.Service;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.View.Effects;
using UnityEngine;

namespace Tests
{
    public class TelegraphEffectTest : MonoBehaviour
    {
        private TelegraphScheduledEffectView _effectPrefab;
        private TickService _tickService;
        private GrenadeSkill _grenadeSkill;
        private HumanUnit _humanUnit;

        private void Awake()
        {
            // With no such view in the scene the component disables itself, so Update never spawns
            // anything.
            _effectPrefab = FindObjectOfType<TelegraphScheduledEffectView>();
            if (_effectPrefab == null)
            {
                gameObject.SetActive(false);
                return;
            }

            // The template is hidden; clones of an inactive object start inactive, so each one is
            // shown only after it is set up.
            _effectPrefab.gameObject.SetActive(false);

            // Fixed tick timings stand in for the ones normally supplied by configuration.
            NetworkSettings networkSettings = new NetworkSettings
            {
                DelayPlayerOrderServerTicks = 9,
                ServerTickModifier = 3,
                ServerTickTime = 0.06f
            };
            // The tick service gets a new start signal here rather than one taken from a
            // container.
            _tickService = new TickService(new StartGameSignal(), networkSettings, new GameTime(networkSettings));
            
            // ActivateByEntities is None, and the skill has a half-second cast time and a one-unit
            // effect radius.
            _grenadeSkill = new GrenadeSkill
            {
                ActivateTriggers = new ActivateTriggers {
                    ActivateByEntities = EntityMask.None,
                },
                CastTimeSeconds = 0.5f,
                EffectRadius = 1f,
            };
            
            // The unit has radius 1 and is placed at the world origin.
            _humanUnit = new HumanUnit(new NavigationSettings(), new HumanUnitConfig { Radius = 1f });
            _humanUnit.Position.Value = WorldPosition.Zero;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                TelegraphScheduledEffectView telegraphEffect = Instantiate(_effectPrefab);
                // Dependencies are passed in directly through Construct, and the targeting object
                // receives null for all four arguments.
                telegraphEffect.Construct(
                    _tickService,
                    new ExperimentalAutoSkillTargeting(null , null, null, null)
                );
                // Each effect is placed at the hidden template's position, not at the mouse
                // position.
                telegraphEffect.InitScheduled(_humanUnit, _grenadeSkill, _effectPrefab.transform.position, true);
                
                telegraphEffect.gameObject.SetActive(true);
            }
        }
    }
}
