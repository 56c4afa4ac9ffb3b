using System;
using System.Collections.Generic;
using Apocalypse.Bootstrap;
using Apocalypse.Setup.Registry;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// The model prefab each weapon is shown with, read from the weapon model bindings as weapon id
    /// to resource path.
    /// </summary>
    public class ViewToModelBindingRepository
    {
        private readonly Dictionary<string, string> _weaponModels;

        public ViewToModelBindingRepository([Inject(Id = InjectionArguments.View.WeaponModels)] ViewBindingRegistry weaponModels)
        {
            _weaponModels = ViewEffectBindingRepository.ToMap(weaponModels);
        }

        /// <summary>
        /// Throws for a weapon with no model binding.
        /// </summary>
        public GameObject GetModelForWeapon(string weaponId)
        {
            string resource;
            if (!_weaponModels.TryGetValue(weaponId, out resource))
            {
                throw new InvalidOperationException("No model bound for weapon: " + weaponId);
            }
            return Resources.Load<GameObject>(resource);
        }
    }
}
