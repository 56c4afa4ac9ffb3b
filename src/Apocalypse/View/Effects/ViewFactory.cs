/*
 * Creates weapon view objects: it looks up the model bound to a weapon id in the binding
 * repository and instantiates a new scene object from it.
 */
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.LevelInit;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class ViewFactory
    {
        private readonly ViewToModelBindingRepository _repository;

        public ViewFactory(ViewToModelBindingRepository repository)
        {
            _repository = repository;
        }

        public GameObject CreateModelForWeapon(string weaponId)
        {
            var weapon = _repository.GetModelForWeapon(weaponId);

            // Object here is UnityEngine.Object, since System is not imported, so every call adds
            // a new instance to the scene that the caller owns.
            return Object.Instantiate(weapon);
        }
    }
}
