/*
 * Identifies a navigation grid by pairing a unit-type string with a destination grid position, as
 * an immutable value usable as a dictionary or set key. Equality, hashing and the operators all
 * use both fields.
 */
using System;
using Apocalypse.Navigation.Core;

namespace Apocalypse.Model {
    public struct NavigationGridId : IEquatable<NavigationGridId> {
        public readonly string UnitType;
        public readonly GridPos Destination;
        
        public NavigationGridId(string unitType, GridPos destination) {
            UnitType = unitType;
            Destination = destination;
        }
        
        public bool Equals(NavigationGridId other) {
            // The static string.Equals does an ordinal comparison and treats two null unit types
            // as equal.
            return Destination.Equals(other.Destination) && string.Equals(UnitType, other.UnitType);
        }
        
        public override bool Equals(object obj) {
            // A null or differently typed argument fails the type test and yields false.
            return obj is NavigationGridId && Equals((NavigationGridId) obj);
        }
        
        public override int GetHashCode() {
            // A null UnitType contributes 0, so the hash is then just the destination's hash.
            return Destination.GetHashCode() ^ (UnitType != null ? UnitType.GetHashCode() : 0);
        }
        
        public static bool operator ==(NavigationGridId left, NavigationGridId right) {
            return left.Equals(right);
        }
        
        public static bool operator !=(NavigationGridId left, NavigationGridId right) {
            return !left.Equals(right);
        }
        
        public override string ToString() {
            return string.Format("UnitType: {0}, Destination: {1}", UnitType, Destination);
        }
    }
}
