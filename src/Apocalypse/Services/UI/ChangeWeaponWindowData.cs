/*
 * Carries the unit and crop container for the weapon-swap window, capturing the unit's current
 * weapon and the container's content as a Weapon once, at construction. Setting Unit or
 * CropContainer later does not update OldWeapon or NewWeapon.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;

namespace Apocalypse.Services.UI
{
    public class ChangeWeaponWindowData
    {
        public ChangeWeaponWindowData(HumanUnit unit, CropContainer cropContainer)
        {
            Unit = unit;
            CropContainer = cropContainer;
            OldWeapon = unit.Weapon.Value;
            NewWeapon = (Weapon)cropContainer.Content;
        }

        public HumanUnit Unit
        {
            get;
            set;
        }

        public CropContainer CropContainer
        {
            get;
            set;
        }

        public Weapon OldWeapon
        {
            get;
            private set;
        }

        public Weapon NewWeapon
        {
            get;
            private set;
        }
    }
}
