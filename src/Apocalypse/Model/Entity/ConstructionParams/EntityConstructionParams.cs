/*
 * An immutable set of values that a game entity is built from: armor, hit points, position,
 * navigation settings, weight, optional event ids and a navigation shape.
 */
using Apocalypse.Navigation;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;

namespace Apocalypse.Model.Entity.ConstructionParams
{
    /// <summary>
    /// The values every GameEntity is built from; a null nav shape means a single navigation node.
    /// </summary>
    public class EntityConstructionParams
    {
        /// <summary>
        /// Armor may be null; the unit parameters always pass null here.
        /// </summary>
        public readonly Armor Armor;
        public readonly int HitPoints;
        public readonly WorldPosition Position;
        public readonly NavigationSettings NavigationSettings;
        public readonly float Weight;
        public readonly string OnMoveEventId;
        public readonly string OnHitEventId;
        public readonly INavShape NavShape;

        /// <summary>
        /// This overload keeps the nav shape but passes no move or hit event ids.
        /// </summary>
        public EntityConstructionParams(Armor armor, int hitPoints, WorldPosition position, NavigationSettings navigationSettings,
            float weight, INavShape navShape)
            : this(armor, hitPoints, position, navigationSettings, weight, null, null, navShape)
        {
        }

        /// <summary>
        /// With the defaults, weight is 0, there are no event ids and the nav shape is null.
        /// </summary>
        public EntityConstructionParams(Armor armor, int hitPoints, WorldPosition position, NavigationSettings navigationSettings,
            float weight = 0f, string onMoveEventId = null, string onHitEventId = null, INavShape navShape = null)
        {
            Armor = armor;
            HitPoints = hitPoints;
            Position = position;
            NavigationSettings = navigationSettings;
            Weight = weight;
            OnMoveEventId = onMoveEventId;
            OnHitEventId = onHitEventId;
            NavShape = navShape;
        }
    }
}
