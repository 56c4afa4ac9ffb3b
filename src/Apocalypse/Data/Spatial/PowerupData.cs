/*
 * Serializable record of a collectible powerup: an id and a world position, plus a Range derived
 * from that position.
 */
using System;
using Apocalypse.Model;

namespace Apocalypse.Data.Spatial
{
    [Serializable]
    public class PowerupData
    {
        #region FIELDS

        public string PowerupId;
        public WorldPosition Position;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Built anew from Position with 0.5 on every read, so it always follows the current
        /// Position.
        /// </summary>
        public WorldRange Range
        {
            get
            {
                return new WorldRange(Position, 0.5f);
            }
        }

        #endregion

        #region PRIVATE METHODS

        public override string ToString ()
        {
            return string.Format ("[PowerupData: {0} at {1}]", PowerupId, Position);
        }

        #endregion
    }
}
