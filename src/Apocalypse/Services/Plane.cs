/*
 * Serializable orientation with two values: Horizontal as 0 and Vertical as 1.
 */
using System;

namespace Apocalypse.Services
{
    [Serializable]
    public enum Plane
    {
        Horizontal = 0,
        Vertical = 1
    }
}
