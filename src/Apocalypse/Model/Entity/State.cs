/*
 * Flag states of an entity; Ok is zero and therefore means that no other flag is set.
 */
using System;

namespace Apocalypse.Model.Entity
{
    [Flags]
    public enum State
    {
        Ok = 0,
        Stressed = 2,
        Dysfunctional = 4
    }
}
