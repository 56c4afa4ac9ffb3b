/*
 * Models human characters on top of Unit, adding stress, energy, gender, skin, skill lists and a
 * State bit set. Whenever HitPoints changes, the Dysfunctional flag in State is updated: it is set
 * at zero and cleared otherwise. IsFunctional follows IsAlive and that flag.
 * IsVisibleAndFunctional combines IsFunctional with local visibility. Serialization adds energy,
 * stress, state, gender and active skill ids to the base fields.
 */
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;

namespace Apocalypse.Model.Entity
{
    //人物模型，包括玩家、生存者（包括NPC生存者）、假人（主要用于NPC任务假人）
    public class HumanUnit : Unit
    {
        #region 构造函数

        public HumanUnit(NavigationSettings navigationSettings, HumanUnitConfig config)
            : base(new UnitConstructionParams(config, NavPointFlags, navigationSettings))
        {
            // Stress starts at 100, and energy starts full at MaxEnergyCap, which is 100.
            Stress = new ReactiveProperty<float>(100f);
            State = new ReactiveProperty<State>();
            MaxEnergyCap = 100f;
            Energy = new ReactiveProperty<float>(MaxEnergyCap);
            Gender = config.Gender;
            ConfigId = config.Id;
            SkinId = config.SkinId;

            // This keeps the Dysfunctional bit in step with hit points. It is set when hit points
            // reach zero and cleared when they become nonzero again.
            HitPoints.ProfiledSubscribe(x => UpdateState(Apocalypse.Model.Entity.State.Dysfunctional, x), "HumanUnit.UpdateState");

            // The last emission wins. An IsAlive value or a change in the Dysfunctional bit,
            // whichever arrived most recently, decides IsFunctional.
            IsFunctional = IsAlive.Select(x => x)
                .Merge(State.Select(x => (x & Apocalypse.Model.Entity.State.Dysfunctional) == 0))
                          .ToReactiveProperty();

            // This is true only while the unit is both functional and visible to the local player.
            // CombineLatest emits only after both sources have produced a value.
            IsVisibleAndFunctional = IsFunctional
                .CombineLatest(IsVisibleForLocalPlayer, (a, b) => a & b)
                .ToReadOnlyReactiveProperty();
        }

        #endregion

        #region 属性

        /// <summary> 生命计数 </summary>
        public readonly ReactiveProperty<int> LifeCount = new IntReactiveProperty();

        /// <summary> 压力 </summary>
        public readonly ReactiveProperty<float> Stress;

        /// <summary> 状态 </summary>
        public readonly ReactiveProperty<State> State;

        /// <summary> 性别 </summary>
        public Gender Gender { get; private set; }

        /// <summary> 能量最大容量 </summary>
        public readonly float MaxEnergyCap;

        /// <summary> 能量 </summary>
        public readonly ReactiveProperty<float> Energy;

        /// <summary> 单位功能技能数组 </summary>
        public UnitSkill[] ActiveSkills { get; set; }

        /// <summary> 单位拥有的所有技能（包括被动转为主动的技能） </summary>
        public UnitSkill[] AllSkillsIncludeTransformable { get; set; }

        /// <summary> 对象是否可视且存活 </summary>
        public readonly ReadOnlyReactiveProperty<bool> IsVisibleAndFunctional;

        /// <summary> 皮肤id </summary>
        public string SkinId { get; private set; }

        /// <summary>
        /// Being static, this field is ready before the base constructor call that uses it runs.
        /// </summary>
        private static readonly NavPointFlags NavPointFlags = NavPointFlags.MoveBlocker | NavPointFlags.WallMoveBlocker;

        #endregion

        #region 函数

        /// <summary> 获取序列化数据 </summary>
        public override GameEntityData GetSerializationData()
        {
            // ActiveSkills must be set before serializing. The State enum and Gender are stored as
            // ints.
            var data = new HumanUnitData
            {
                SkillInstanceIds = ActiveSkills.Select(x => x.InstanceId).ToArray(),
                Energy = Energy.Value,
                MaxEnergyCap = MaxEnergyCap,
                State = (int) State.Value,
                Stress = Stress.Value,
                Gender = (int) Gender
            };
            return FillBaseSerializationData(data);
        }

        /// <summary>
        /// Sets the maximum and refills current hit points to it. The HitPoints change also updates
        /// the Dysfunctional bit, so a value of 0 marks the unit dysfunctional.
        /// </summary>
        public void SetMaxHitPoints(float value)
        {
            MaxHitPoints = new Fixed4X4(value);
            HitPoints.Value = new Fixed4X4(value);
        }

        public void SetDamage(float value)
        {
            // The float is truncated to int, so 12.7 gives a fixed range of 12 to 12.
            // Damage.BaseValue is then taken from that range's Middle.
            Weapon.Value.Damage = new IntRange((int)value, (int)value);
            Damage.BaseValue = Weapon.Value.Damage.Middle;
        }

        /// <summary>  恢复能量，返回恢复的实际值 </summary>
        public float RechargeEnergy(float amount)
        {
            // The amount is capped at the missing energy. For example, max 100, energy 95 and an
            // amount of 10 applies 5. When energy is full it returns 0 without writing Energy.
            var amountApplied = Mathf.Min(MaxEnergyCap - Energy.Value, amount);
            if (amountApplied == 0f)
                return 0f;
            Energy.Value = Energy.Value + amountApplied;
            return amountApplied;
        }

        /// <summary>
        /// The flag is only touched when its current bit disagrees with whether the indicator is
        /// zero, so repeated values cause no State write.
        /// </summary>
        private void UpdateState(State stateFlag, Fixed4X4 indicator)
        {
            bool isUpdated = (State.Value & stateFlag) != 0;
            bool isCurrent = indicator == 0;
            if (isUpdated != isCurrent)
            {
                if (isCurrent)
                {
                    State.Value |= stateFlag;
                }
                else
                {
                    // This branch only runs when the flag bit is already set, so subtracting the
                    // value removes exactly that bit and leaves the others.
                    State.Value -= stateFlag;
                }
            }
        }
        #endregion
    }
}
