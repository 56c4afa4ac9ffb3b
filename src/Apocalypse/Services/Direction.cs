/*
 * Serializable compass facing; the declared order gives North 0, East 1, South 2 and West 3.
 */
using System;

namespace Apocalypse.Services
{
    [Serializable]
    public enum Direction
    {
        North, East, South, West
    }
}
