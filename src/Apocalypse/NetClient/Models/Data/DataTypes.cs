/*
 * Small two- and three-component value holders (int pairs, float pairs, Fixed4X4 pairs and int and
 * float triples) that protobuf-net serializes by the tag numbers on their properties. Each class
 * gives value semantics by the same pattern. The public Equals(object) rejects null and other
 * runtime types, then a protected typed Equals compares the components. The == and != operators go
 * through object.Equals, so null operands are handled before any member is read. GetHashCode folds
 * the components together with the multiplier 397, and every property is settable, so instances
 * are mutable.
 */
namespace Apocalypse.NetClient.Models.Data {
    using System;
    using ProtoBuf;
    
    [ProtoContract()]
    [global::System.Serializable()]
    public class Int2 : ADataType {
        /// <summary>
        /// Tag 1 and tag 2 identify X and Y on the wire; renumbering them changes the format that
        /// both ends must agree on.
        /// </summary>
        [ProtoMember(1)]
        public int X { get; set; }

        [ProtoMember(2)]
        public int Y { get; set; }
        
        /// <summary>
        /// The parameterless constructor lets protobuf-net create the instance before it assigns
        /// the tagged properties.
        /// </summary>
        public Int2() {
        }

        public Int2(int x, int y) {
            this.X = x;
            this.Y = y;
        }
        
        /// <summary>
        /// Compares both components exactly; the argument must be non-null, which the object
        /// overload ensures before calling here.
        /// </summary>
        protected bool Equals(Int2 other) {
            return this.X == other.X && this.Y == other.Y;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // An exact runtime type match means an instance of a derived class never equals an
            // Int2 with the same coordinates, which keeps Equals symmetric in both directions.
            if (obj.GetType() != this.GetType()) {
                return false;
            }
            return this.Equals((Int2) obj);
        }

        /// <summary>
        /// Multiplication binds tighter than XOR, so this is (X*397)^Y, and unchecked lets a large
        /// X wrap instead of throwing. For example, (1,2) gives 397^2 = 399 while (2,1) gives 794^1
        /// = 795, so swapped coordinates usually hash apart. Because X and Y are settable, an
        /// instance must not change while it is a dictionary key or a set member, or lookups will
        /// miss it.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                return this.X * 397 ^ this.Y;
            }
        }

        /// <summary>
        /// object.Equals returns true for two nulls and false when only one operand is null;
        /// otherwise it calls the overridden Equals.
        /// </summary>
        public static bool operator ==(Int2 left, Int2 right) {
            return object.Equals(left, right);
        }

        public static bool operator !=(Int2 left, Int2 right) {
            return !object.Equals(left, right);
        }
        
        public override string ToString() {
            // GetType().Name prints the runtime type name, so Int2(1,2) gives "Int2, X: 1, Y: 2"
            // and a derived class shows its own name.
            return $"{this.GetType().Name}, X: {this.X}, Y: {this.Y}";
        }
        
    }
    
    [ProtoContract()]
    [global::System.Serializable()]
    public class Float2 : ADataType {
        [ProtoMember(1)]
        public float X { get; set; }

        [ProtoMember(2)]
        public float Y { get; set; }
        
        public Float2() {
        }

        public Float2(float x, float y) {
            this.X = x;
            this.Y = y;
        }
        
        protected bool Equals(Float2 other) {
            // float.Equals is used rather than ==, so two NaN components compare equal, which
            // keeps Equals consistent with GetHashCode; there is no tolerance for rounding
            // differences.
            return this.X.Equals(other.X) && this.Y.Equals(other.Y);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != this.GetType()) {
                return false;
            }
            return this.Equals((Float2) obj);
        }

        public override int GetHashCode() {
            unchecked {
                // This is the same 397 fold as in Int2, but applied to each float's hash code
                // rather than to the value itself.
                return this.X.GetHashCode() * 397 ^ this.Y.GetHashCode();
            }
        }

        public static bool operator ==(Float2 left, Float2 right) {
            return object.Equals(left, right);
        }

        public static bool operator !=(Float2 left, Float2 right) {
            return !object.Equals(left, right);
        }
        
        public override string ToString() {
            return $"{this.GetType().Name}, X: {this.X}, Y: {this.Y}";
        }
    }
    
    [ProtoContract()]
    [global::System.Serializable()]
    public class PairFixed4X4 : ADataType {
        [ProtoMember(1)]
        public Fixed4X4 X { get; set; }

        [ProtoMember(2)]
        public Fixed4X4 Y { get; set; }
        
        public PairFixed4X4() {
        }

        public PairFixed4X4(Fixed4X4 x, Fixed4X4 y) {
            this.X = x;
            this.Y = y;
        }
        
        /// <summary>
        /// Equality delegates to Fixed4X4's own Equals, so equality and hashing here are only as
        /// exact as that type defines them.
        /// </summary>
        protected bool Equals(PairFixed4X4 other) {
            return this.X.Equals(other.X) && this.Y.Equals(other.Y);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != this.GetType()) {
                return false;
            }
            return this.Equals((PairFixed4X4) obj);
        }

        public override int GetHashCode() {
            unchecked {
                // This is the same (X*397)^Y fold, applied to the hash codes that Fixed4X4
                // supplies.
                return this.X.GetHashCode() * 397 ^ this.Y.GetHashCode();
            }
        }

        public static bool operator ==(PairFixed4X4 left, PairFixed4X4 right) {
            return object.Equals(left, right);
        }

        public static bool operator !=(PairFixed4X4 left, PairFixed4X4 right) {
            return !object.Equals(left, right);
        }
        
        public override string ToString() {
            return $"{this.GetType().Name}, X: {this.X}, Y: {this.Y}";
        }
    }

    [ProtoContract()]
    [global::System.Serializable()]
    public class Int3 : ADataType {

        [ProtoMember(1)]
        public int X { get; set; }

        [ProtoMember(2)]
        public int Y { get; set; }

        [ProtoMember(3)]
        public int Z { get; set; }

        public Int3() {
        }
        
        public Int3(int x, int y, int z) {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
        
        protected bool Equals(Int3 other) {
            // All three components must match; comparing Int3(1,2,3) with Int3(1,2,4) fails on Z
            // alone.
            return this.X == other.X && this.Y == other.Y && this.Z == other.Z;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != this.GetType()) {
                return false;
            }
            return this.Equals((Int3) obj);
        }

        /// <summary>
        /// The fold runs left to right as ((X*397)^Y)*397^Z. For example, (1,0,0) gives 397 and
        /// then 397*397 = 157609, while (0,0,1) gives 0, then 0, then 1, so component order changes
        /// the hash.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = this.X;
                hashCode = hashCode * 397 ^ this.Y;
                hashCode = hashCode * 397 ^ this.Z;
                return hashCode;
            }
        }

        public static bool operator ==(Int3 left, Int3 right) {
            return object.Equals(left, right);
        }

        public static bool operator !=(Int3 left, Int3 right) {
            return !object.Equals(left, right);
        }
        
        public override string ToString() {
            return $"{this.GetType().Name}, X: {this.X}, Y: {this.Y}, Z: {this.Z}";
        }
    }

    [ProtoContract()]
    public class Float3 : ADataType {
        /// <summary>
        /// This uses the same three-tag layout as Int3, but with float components.
        /// </summary>
        [ProtoMember(1)]
        public float X { get; set; }

        [ProtoMember(2)]
        public float Y { get; set; }

        [ProtoMember(3)]
        public float Z { get; set; }

        public Float3() {
        }
        
        public Float3(float x, float y, float z) {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
        
        /// <summary>
        /// This applies the same float.Equals rule as Float2, so NaN equals NaN, across all three
        /// components.
        /// </summary>
        protected bool Equals(Float3 other) {
            return this.X.Equals(other.X) && this.Y.Equals(other.Y) && this.Z.Equals(other.Z);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != this.GetType()) {
                return false;
            }
            return this.Equals((Float3) obj);
        }

        public override int GetHashCode() {
            unchecked {
                // This is the Int3 fold applied to the components' hash codes, so it wraps
                // silently under unchecked.
                var hashCode = this.X.GetHashCode();
                hashCode = hashCode * 397 ^ this.Y.GetHashCode();
                hashCode = hashCode * 397 ^ this.Z.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(Float3 left, Float3 right) {
            return object.Equals(left, right);
        }

        public static bool operator !=(Float3 left, Float3 right) {
            return !object.Equals(left, right);
        }
        
        public override string ToString() {
            return $"{this.GetType().Name}, X: {this.X}, Y: {this.Y}, Z: {this.Z}";
        }
    }
}
