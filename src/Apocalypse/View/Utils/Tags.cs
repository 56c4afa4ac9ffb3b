/*
 * Tag names for the three unit kinds; they must match tags defined in the Unity project for tag
 * checks to succeed.
 */
using UnityEngine;

namespace Apocalypse.View.Utils
{
    public class Tags
    {
        public static string HumanUnitTag = "HumanUnit";
        public static string RobotUnitTag = "RobotUnit";
        public static string CoreUnitTag = "CoreUnit";
    }
}
