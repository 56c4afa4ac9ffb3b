/*
 * Bundles a navigation model, navigation tools and a weapon handler into one immutable object,
 * exposing each through a read-only property so the three can be passed together as a single
 * parameter.
 */
using Apocalypse.Model;

namespace Apocalypse.Commands.UnitAction
{
    public class UnitAttackActionParams
    {
        private readonly NavModel _navModel;
        private readonly NavigationTools _pfTools;
        private readonly WeaponHandler _weaponHandler;

        /// <summary>
        /// No argument is checked; whatever is passed, null included, is returned unchanged by the
        /// matching property.
        /// </summary>
        public UnitAttackActionParams(NavModel navModel, NavigationTools pfTools, WeaponHandler weaponHandler)
        {
            _navModel = navModel;
            _pfTools = pfTools;
            _weaponHandler = weaponHandler;
        }

        public NavModel NavModel
        {
            get { return _navModel; }
        }

        public NavigationTools PfTools
        {
            get { return _pfTools; }
        }

        public WeaponHandler WeaponHandler
        {
            get { return _weaponHandler; }
        }
    }
}
