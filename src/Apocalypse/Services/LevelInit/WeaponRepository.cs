/*
 * Copies every weapon config from the registry into a list and prints the registry once at
 * construction. Each weapon is then looked up by id on request.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Zenject;

namespace Apocalypse.Services.LevelInit {

  public class WeaponRepository {
    private readonly List<WeaponConfig> _weapons;

    [Inject]
    public WeaponRepository(WeaponConfigRegistry weaponConfig) {
      _weapons = new List<WeaponConfig>();
      foreach (var weapon in weaponConfig) {
        _weapons.Add(weapon);
      }
      RepositoryUtils.PrintConfig(weaponConfig);
    }

    /// <summary>
    /// A linear scan returns a new Weapon built from the first config whose id matches. An unknown
    /// id throws.
    /// </summary>
    public Weapon GetById(string id) {
      foreach (WeaponConfig weapon in _weapons) {
        if (weapon.Id == id) {
          return new Weapon(weapon);
        }
      }
      throw new InvalidOperationException("Weapon not found: "+ id);
    }
  }
}
