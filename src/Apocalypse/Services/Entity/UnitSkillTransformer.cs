/*
 * Swaps skills in a human unit's ActiveSkills on transform signals and remembers each swap so it
 * can be undone. A skill with a SkillToTransform is replaced by that skill, whose cooldown is
 * reset first, and the pair is recorded. A skill without one is swapped back to its recorded
 * original, and that record is dropped. Player units also fire a local skills-updated signal after
 * each swap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Signals;

namespace Apocalypse.Services.Entity
{
    public class UnitSkillTransformer : IDisposable
    {
        private readonly GameTime _gametime;

        private readonly Apocalypse.Signals.TransformateUnitSkillSignal _skillSignal;

        private readonly PlayerUnitManager _playerUnitManager;

        private readonly Apocalypse.Signals.UpdatedLocalUnitSkillsSignal.Trigger _updatedUnitSkillsTrigger;

        /// <summary>
        /// Swaps that can still be reversed, matched later by SkillAfter alone.
        /// </summary>
        private readonly List<SkillTransformation> _transformedSkills = new List<SkillTransformation>();

        public UnitSkillTransformer(GameTime gametime, Apocalypse.Signals.TransformateUnitSkillSignal skillSignal, PlayerUnitManager playerUnitManager, Apocalypse.Signals.UpdatedLocalUnitSkillsSignal.Trigger updatedUnitSkillsTrigger)
        {
            _gametime = gametime;
            _skillSignal = skillSignal;
            _playerUnitManager = playerUnitManager;
            _updatedUnitSkillsTrigger = updatedUnitSkillsTrigger;
            _skillSignal.Event += OnSkillSignal;
        }

        public void Dispose()
        {
            _skillSignal.Event -= OnSkillSignal;
        }

        private void OnSkillSignal(Apocalypse.Signals.TransformateUnitSkillSignal.Data data)
        {
            Unit unit = data.Unit;
            UnitSkill skill = data.Skill;
            bool hasSkillToTransform = skill.SkillToTransform != null;
            if (hasSkillToTransform)
            {
                UnitSkill skillToTransform = skill.SkillToTransform;
                // The incoming skill starts on its StartCooldownSeconds cooldown instead of being
                // usable at once.
                skillToTransform.SetCooldown(skillToTransform.StartCooldownSeconds, _gametime);
                TransformSkill(unit, skill, skillToTransform);
                // Recorded only after TransformSkill returns, so a swap that throws leaves no
                // record.
                _transformedSkills.Add(new SkillTransformation
                {
                    Unit = unit,
                    SkillBefore = skill,
                    SkillAfter = skillToTransform
                });
                return;
            }
            // A skill with neither a SkillToTransform nor a record is ignored. SingleOrDefault
            // throws if two records share the same SkillAfter.
            SkillTransformation skillTransformation = _transformedSkills.SingleOrDefault((SkillTransformation x) => x.SkillAfter == skill);
            if (skillTransformation != null)
            {
                TransformSkill(unit, skill, skillTransformation.SkillBefore);
                _transformedSkills.Remove(skillTransformation);
            }
        }

        private void TransformSkill(Unit unit, UnitSkill skillFrom, UnitSkill skillTo)
        {
            HumanUnit humanUnit = (HumanUnit)unit;
            // Only the first slot holding skillFrom by reference is replaced.
            for (int i = 0; i < humanUnit.ActiveSkills.Length; i++)
            {
                UnitSkill unitSkill = humanUnit.ActiveSkills[i];
                if (unitSkill == skillFrom)
                {
                    humanUnit.ActiveSkills[i] = skillTo;
                    if (_playerUnitManager.IsPlayerEntity(unit))
                    {
                        _updatedUnitSkillsTrigger.Fire(new Apocalypse.Signals.UpdatedLocalUnitSkillsSignal.Data
                        {
                            Unit = unit
                        });
                    }
                    return;
                }
            }
            // Reached only when the unit does not hold skillFrom, which is treated as an error.
            throw new InvalidOperationException("not found skill transformation in unit skills " + skillFrom + " to " + skillTo);
        }

        internal class SkillTransformation
        {
            public Unit Unit;
            public UnitSkill SkillBefore;
            public UnitSkill SkillAfter;
        }
    }
}
