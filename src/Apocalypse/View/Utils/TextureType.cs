/*
 * Ground texture kinds with explicit numbers from 0 to 7, where Empty is 0.
 */
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using UnityEngine;

namespace Apocalypse.View.Utils
{
    public enum TextureType
    {
        Empty = 0,
        Ground = 1,
        Grass = 2,
        Gravel = 3,
        Asphalt = 4,
        Pavement = 5,
        HouseFloor = 6,
        Concrete = 7,
    }
}
