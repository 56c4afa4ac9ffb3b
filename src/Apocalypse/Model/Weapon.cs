/*
 * Holds the mutable combat state of one weapon. The config constructor copies the tuning values
 * from a WeaponConfig. It wraps attack distance, crit chance and warmup time in CompositeProperty
 * objects, starts the clip full and creates empty reload timers. The reactive Position, Target,
 * State and OnAttack members carry runtime updates to observers. GetSerializationData flattens the
 * state into a WeaponTransportData. IsInRange and SpeedupReload read and adjust the live values.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using UniRx;
using UnityEngine;

namespace Apocalypse.Model
{
	// WARNING!!! ВАЖНО!!!
	// 1. Любое изменения этого объекта должно быть отражено в соответсвующих Message классах!!!
	// 2. Любое изменения этого объекта может повлиять на данные в базе даных!!!
	public class Weapon : IConfigurabeModelContract, IVisualizableAction, ISerializableModel<WeaponTransportData>
	{
		/// <summary>
		/// Only the states are declared here. State is a plain Subject, so a late subscriber does
		/// not receive the last state sent.
		/// </summary>
		public enum WeaponState
		{
			Idle,
			WarmingUp,
			Attack,
			Queue,
			Reload,
			Cooldown
		}

		public readonly ReactiveProperty<WorldPosition> Position = new ReactiveProperty<WorldPosition>();
		public readonly ReactiveProperty<GameEntity> Target = new ReactiveProperty<GameEntity>();

		public readonly ISubject<WeaponState> State = new Subject<WeaponState>();

		public readonly ISubject<WorldPosition> OnAttack = new Subject<WorldPosition>();
		public readonly string OnReloadEventId;
		public readonly string OnShootEventId;

		public AreaOfEffectType AreaOfEffect;
		public float AreaOfEffectParameter1;
		public float AreaOfEffectParameter2;
		public float AreaOfEffectParameter3;
		//NOTE: Нормализованый.
		public int AttackChance;
		public int AttackCooldownTicks;
		public CompositeProperty AttackDistance;
		public float AttackMinDistance;
		public int AttackModifier;
		public int BulletCountInFireQueue;
		public EntityMask BulletDamageEntities;
		public EntityMask BulletFlyThroughEntities;

		/// <summary>
		/// This field, AttackModifier and IsWarmedUp are not set by either constructor, so they
		/// start at 0 or false.
		/// </summary>
		public int BulletsShootedDuringFireQueue;
		public int ClipSize;
		public CompositeProperty CritChance;
		public float CritMultiplier;
		public IntRange Damage;
		public int LoadedClipSize;
		public float PushChance;
		public float PushImpulse;
		public int ReloadTicks;

		/// <summary>
		/// A null value means no reload is running, and SpeedupReload relies on that. Serialization
		/// writes null as -1.
		/// </summary>
		public ReactiveProperty<int?> StartReloadWeaponTick;
		public ReactiveProperty<int?> StartWaitingAfterFireQueue;
		public int TicksBetweenFireQueues;
		public int Weight;

		public float CooldownTimeAfterWarmup;
		public CompositeProperty WarmupTime;
		public bool IsWarmedUp;

		/// <summary>
		/// This constructor leaves the CompositeProperty fields and both reload properties null.
		/// They must be assigned before GetSerializationData, IsInRange or SpeedupReload is used.
		/// </summary>
		public Weapon()
		{
		}

		public Weapon(WeaponConfig config)
		{
			ConfigId = config.Id;
			// InstanceId starts as "null id " followed by the config id. Its public setter allows
			// it to be replaced.
			InstanceId = "null id " + ConfigId;
			AreaOfEffect = config.AreaOfEffect;
			AreaOfEffectParameter1 = config.AreaOfEffectParameter1;
			AreaOfEffectParameter2 = config.AreaOfEffectParameter2;
			AreaOfEffectParameter3 = config.AreaOfEffectParameter3;
			AttackChance = config.AttackChance;
			AttackCooldownTicks = config.AttackCooldownTicks;
			BulletCountInFireQueue = config.BulletCountInFireQueue;
			// The config calls this value TimeoutTicksBetweenFireQueues, so the two names differ
			// on purpose of mapping.
			TicksBetweenFireQueues = config.TimeoutTicksBetweenFireQueues;
			ClipSize = config.ClipSize;
			ReloadTicks = config.ReloadTicks;
			AttackDistance = new CompositeProperty(config.AttackDistance);
			AttackMinDistance = config.AttackMinDistance;
			PushChance = config.PushChance;
			PushImpulse = config.PushImpulse;
			// The config's Damage X and Y become the two ends of the range.
			Damage = new IntRange(config.Damage.X, config.Damage.Y);
			Weight = config.Weight;
			BulletDamageEntities = config.BulletDamageEntities;
			BulletFlyThroughEntities = config.BulletFlyThroughEntities;
			OnShootEventId = config.ShootEventId;
			OnReloadEventId = config.ReloadEventId;
			CritChance = new CompositeProperty(config.CritChance);
			CritMultiplier = config.CritMultiplier;
			WarmupTime = new CompositeProperty(config.WarmupTime);
			CooldownTimeAfterWarmup = config.CooldownTimeAfterWarmup;

			// A weapon built from config starts with a full clip.
			LoadedClipSize = ClipSize;
			StartReloadWeaponTick = new ReactiveProperty<int?>();
			StartWaitingAfterFireQueue = new ReactiveProperty<int?>();
		}

		// IConfigurabeModelContract
		public string ConfigId { get; set; }
		public string InstanceId { get; set; }

		/// <summary>
		/// Reading this needs BarrelTransform to be set, since it returns that transform's world
		/// position.
		/// </summary>
		public Vector3 BarrelPosition
		{
			get { return BarrelTransform.position; }
		}

		public Transform BarrelTransform { get; set; }

		// ISerializableModel
		public WeaponTransportData GetSerializationData()
		{
			// Enums are written as ints, and composite properties are written as their current
			// values. Damage is reduced to its Middle, so the range ends are lost. Null tick
			// properties become -1. Position, Target, State and BarrelTransform are not written.
			var data = new WeaponTransportData {
				ConfigId = ConfigId,
				InstanceId = InstanceId,

				OnReloadEventId = OnReloadEventId,
				OnShootEventId = OnShootEventId,

				AreaOfEffect = (int)AreaOfEffect,
				AreaOfEffectParameter1 = AreaOfEffectParameter1,
				AreaOfEffectParameter2 = AreaOfEffectParameter2,
				AreaOfEffectParameter3 = AreaOfEffectParameter3,
				AttackChance = AttackChance,
				AttackCooldownTicks = AttackCooldownTicks,
				AttackDistance = AttackDistance.Value,
				AttackMinDistance = AttackMinDistance,
				AttackModifier = AttackModifier,
				BulletCountInFireQueue = BulletCountInFireQueue,
				BulletDamageEntities = (int)BulletDamageEntities,
				BulletFlyThroughEntities = (int)BulletFlyThroughEntities,
				BulletsShootedDuringFireQueue = BulletsShootedDuringFireQueue,
				ClipSize = ClipSize,
				CritChance = CritChance.Value,
				CritMultiplier = CritMultiplier,
				Damage = Damage.Middle,
				LoadedClipSize = LoadedClipSize,
				PushChance = PushChance,
				PushImpulse = PushImpulse,
				ReloadTicks = ReloadTicks,
				StartReloadWeaponTick = StartReloadWeaponTick.Value ?? -1,
				StartWaitingAfterFireQueue = StartWaitingAfterFireQueue.Value ?? -1,
				TicksBetweenFireQueues = TicksBetweenFireQueues,
				Weight = Weight,
				WarmupTime = WarmupTime.Value,
				CooldownTimeAfterWarmup = CooldownTimeAfterWarmup,
				IsWarmedUp = IsWarmedUp,
			};

			return data;
		}

		public bool IsInRange(WorldPosition unitPos, WorldPosition targetPosition)
		{
			// The target must lie between the minimum distance and the current attack distance.
			return WorldPosition.IsInRange(unitPos, targetPosition, AttackMinDistance, AttackDistance.Value);
		}

		public override string ToString()
		{
			// Position is formatted as the ReactiveProperty object, and the warmup fields are left
			// out of the text.
			return string.Format(
				"AreaOfEffect: {0}, AreaOfEffectParameter1: {1}, AreaOfEffectParameter2: {2}, AreaOfEffectParameter3: {3}, AttackChance: {4}, AttackCooldownTicks: {5}, AttackDistance: {6}, AttackMinDistance: {7}, AttackModifier: {8}, BulletCountInFireQueue: {9}, BulletDamageEntities: {10}, BulletFlyThroughEntities: {11}, BulletsShootedDuringFireQueue: {12}, ClipSize: {13}, ConfigId: {14}, CritChance: {15}, CritMultiplier: {16}, Damage: {17}, InstanceId: {18}, LoadedClipSize: {19}, OnReloadEventId: {20}, OnShootEventId: {21}, Position: {22}, PushChance: {23}, PushImpulse: {24}, ReloadTicks: {25}, StartReloadWeaponTick: {26}, StartWaitingAfterFireQueue: {27}, TicksBetweenFireQueues: {28}, Weight: {29}",
				AreaOfEffect,
				AreaOfEffectParameter1,
				AreaOfEffectParameter2,
				AreaOfEffectParameter3,
				AttackChance,
				AttackCooldownTicks,
				AttackDistance,
				AttackMinDistance,
				AttackModifier,
				BulletCountInFireQueue,
				BulletDamageEntities,
				BulletFlyThroughEntities,
				BulletsShootedDuringFireQueue,
				ClipSize,
				ConfigId,
				CritChance,
				CritMultiplier,
				Damage,
				InstanceId,
				LoadedClipSize,
				OnReloadEventId,
				OnShootEventId,
				Position,
				PushChance,
				PushImpulse,
				ReloadTicks,
				StartReloadWeaponTick,
				StartWaitingAfterFireQueue,
				TicksBetweenFireQueues,
				Weight);
		}

		/// <summary>
		/// The method moves the reload start earlier, so a tick-based check sees the reload as
		/// further along. For example, a start of 100 and ticks of 20 give 80, and the method
		/// returns 20. With no reload running it changes nothing and returns 0.
		/// </summary>
		public int SpeedupReload(int ticks)
		{
			if (!StartReloadWeaponTick.Value.HasValue) {
				return 0;
			}

			// Assigning Value notifies subscribers of StartReloadWeaponTick with the new start
			// tick.
			StartReloadWeaponTick.Value -= ticks;

			return ticks;
		}
	}
}
