/*
 * Creates and places skins for units and resource generators. Unit skins come from the pooled
 * HumanSkinFactory, which picks a prefab name from the unit's concrete type. Resource skins are
 * instantiated fresh from fixed prefab paths by ResourceSkinFactory. Each new skin is reparented
 * to the given container at its local origin, and FreeSkin returns unit skins to the pool.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.View.Entity;
using Apocalypse.View.Spatial;
using Zenject;
using System;
using Apocalypse.Model;
using Apocalypse.Utils;
using Object = UnityEngine.Object;
using UnityEngine;
using ILogger = Apocalypse.Utils.ILogger;

namespace Apocalypse.View.Utils
{
	public class ResourceSkinLoader
	{
		private readonly HumanSkinFactory _humanSkinFactory;
		private readonly ResourceSkinFactory _resourceSkinFactory;

		[Inject]
		public ResourceSkinLoader(HumanSkinFactory humanSkinFactory, ResourceSkinFactory resourceSkinFactory)
		{
			_humanSkinFactory = humanSkinFactory;
			_resourceSkinFactory = resourceSkinFactory;
		}

		/// <summary>
		/// Gets null when the unit is none of the supported types, and then skips placement.
		/// </summary>
		public ISkinResource<TModel> LoadSkin<TModel>(TModel unit, Transform container) where TModel : Unit
		{
			var skin = _humanSkinFactory.Create (unit);
			if (skin != null)
			{
				ProcessSkin (skin.transform, container);
			}
			return skin;
		}

		public void LoadResourceSkin(ResourceGenerator resource, Transform container)
		{
			var skin = _resourceSkinFactory.Create(resource);
			if (skin != null)
			{
				ProcessSkin(skin.transform, container);
			}
		}

		private static void ProcessSkin(Transform skinTransform, Transform container)
		{
			if (skinTransform == null)
			{
				return;
			}

			// Assigning parent keeps the world pose; zeroing localPosition then puts the skin at
			// the container's origin, keeping its world rotation and scale.
			skinTransform.parent = container;
			skinTransform.localPosition = Vector3.zero;
		}

		public void FreeSkin<TModel>(ISkinResource<TModel> skin) where TModel : Unit
		{
			_humanSkinFactory.Free (skin);
		}

		/// <summary>
		/// Pool of unit skins from Entities/Skins/Units/, preloading at most 5 per prefab under the
		/// shared entity root.
		/// </summary>
		public class HumanSkinFactory : ResourcePool<ISkinResource<Unit>, Unit>
		{
			private const string DefaultSkin = "MaleSkin";
			private readonly Dictionary<string, string> _playerSkins = new Dictionary<string, string>
			{
				{"batka", "BatkaSkin"},
				{"richie", "RichieSkin"},
				{"night", "NightSkin"},
            	{"male", "MaleSkin"}
			}; 

			[Inject]
			public HumanSkinFactory(DiContainer container, ILogger logger, GlobalPoolRootView rootView) : base(container, "Entities/Skins/Units/", 5, logger, rootView.Entities.transform)
			{
			}

			/// <summary>
			/// Maps SkinId to a prefab name, falling back to MaleSkin for unknown ids; a null
			/// SkinId makes the dictionary lookup throw.
			/// </summary>
			public ISkinResource<Unit> Create(HumanUnit unit)
			{
				var skinResource = DefaultSkin;

				if (_playerSkins.ContainsKey(unit.SkinId))
				{
					skinResource = _playerSkins[unit.SkinId];
				}

				return Create(skinResource, unit);
			}

			public ISkinResource<Unit> Create(RobotUnit unit)
			{
				var defaultRobotSkin = "MeatFoodSkin";
				// A null or empty Skin falls back to MeatFoodSkin; otherwise it is used directly
				// as the prefab name, and an unknown name makes Create log a warning and return
				// null.
				var model = string.IsNullOrEmpty(unit.Skin) ? defaultRobotSkin : unit.Skin;
				return Create(model, unit);
			}

			public ISkinResource<Unit> Create(CoreUnit unit)
			{
				var model = "CoreSkin";
				return Create(model, unit);
			}

			/// <summary>
			/// Dispatches on runtime type in the order shown, so the first matching check wins; any
			/// other unit type gives null.
			/// </summary>
			public ISkinResource<TModel> Create<TModel>(TModel unit) where TModel : Unit
			{
				if (unit is HumanUnit) return Create(unit as HumanUnit);
				if (unit is RobotUnit) return Create(unit as RobotUnit);
				if (unit is CoreUnit) return Create(unit as CoreUnit);

				return null;
			}

			internal void Free<TModel>(ISkinResource<TModel> skin) where TModel : Unit
			{
				base.Free (skin as ISkinResource<Unit>);
			}
		}

		public class ResourceSkinFactory : IFactory<ResourceGenerator, ResourceSkin>
		{
			private readonly DiContainer _container;
			private readonly Dictionary<ResourceType, string> _resourceSkins = new Dictionary<ResourceType, string>()
			{
				{ ResourceType.Water, "Entities/Skins/Resources/WaterSkin" },
				{ ResourceType.Food, "Entities/Skins/Resources/FoodSkin" },
				{ ResourceType.BuildingMaterials, "Entities/Skins/Resources/MaterialsSkin" },
			};

            [Inject]
			public ResourceSkinFactory(DiContainer container)
			{
				_container = container;
			}

			/// <summary>
			/// Picks the first resource with a positive amount in entity.Resources enumeration
			/// order, defaulting to Food when none has any. The entity is passed as an extra
			/// injection argument, and these skins are not pooled.
			/// </summary>
			public ResourceSkin Create(ResourceGenerator entity)
			{
				var resType = ResourceType.Food;
				foreach (var resource in entity.Resources)
				{
					if (resource.Value.Amount > 0)
					{
						resType = resource.Value.Resource;
						break;
					}
				}
				var resourceSkin = _resourceSkins[resType];
				var skinInstance = _container.InstantiatePrefabResource(resourceSkin, new object[] { entity });
				
				return skinInstance.GetComponent<ResourceSkin>();
			}
		}
	}
}
