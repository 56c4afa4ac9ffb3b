using System;
using UnityEngine;

namespace Light2D.Core {
    public static class Utils {
        /// <summary>
        /// Calculates the pseudovalue based on the movement.
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <returns></returns>
        public static float PseudoAngle(float dx, float dy) {
            // Maps a direction to a value that rises with its angle, without trigonometry. For dx
            // >= 0 the result lies in [-1, 1]. Example: (1, 1) gives 0.5 and (0, -1) gives -1. dx
            // and dy must not both be zero, since 0/0 is NaN.
            float pseudovalue = dy / (Math.Abs(dx) + Math.Abs(dy));
            // Left-half directions are mirrored into (1, 3], so the value keeps growing past
            // straight up. Example: (-1, 1) gives 2 - 0.5 = 1.5, and (-1, -1) gives 2.5.
            if (dx < 0) {
                pseudovalue = 2 - pseudovalue;
            }

            return pseudovalue;
        }

        /// <summary>
        /// Translates a Vector3 value based on the axis.
        /// </summary>
        /// <param name="vect"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        public static Vector3 TranslateVector3Axis(Vector3 vect, DynamicLight.AxisType axis) {
            switch (axis) {
                case DynamicLight.AxisType.XY:
                    return vect;
                case DynamicLight.AxisType.XZ:
                    // For XZ the y and z components swap. Example: (1, 2, 3) becomes (1, 3, 2).
                    // The swap undoes itself, so translating twice returns the input.
                    return new Vector3(vect.x, vect.z, vect.y);
                default:
                    throw new InvalidOperationException("Unknown axis type: " + axis);
            }
        }

        /// <summary>
        /// Lifts a plane point into 3D, putting heightValue on whichever axis is height for this
        /// mode.
        /// </summary>
        public static Vector3 TranslateVector3Axis(Vector2 vect, float heightValue, DynamicLight.AxisType axis) {
            switch (axis) {
                case DynamicLight.AxisType.XY:
                    return new Vector3(vect.x, vect.y, heightValue);
                case DynamicLight.AxisType.XZ:
                    return new Vector3(vect.x, heightValue, vect.y);
                default:
                    throw new InvalidOperationException("Unknown axis type: " + axis);
            }
        }

        /// <summary>
        /// Drops the height component: z for XY, y for XZ.
        /// </summary>
        public static Vector2 TranslateVector2Axis(Vector3 vect, DynamicLight.AxisType axis) {
            switch (axis) {
                case DynamicLight.AxisType.XY:
                    return new Vector2(vect.x, vect.y);
                case DynamicLight.AxisType.XZ:
                    return new Vector2(vect.x, vect.z);
                default:
                    throw new InvalidOperationException("Unknown axis type: " + axis);
            }
        }

        /// <summary>
        /// Returns the value on the height axis.
        /// </summary>
        /// <param name="vect"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        public static float GetHeightAxisValue(Vector3 vect, DynamicLight.AxisType axis) {
            switch (axis) {
                case DynamicLight.AxisType.XY:
                    return vect.z;
                case DynamicLight.AxisType.XZ:
                    return vect.y;
                default:
                    throw new InvalidOperationException("Unknown axis type: " + axis);
            }
        }

        /// <summary>
        /// Transforms the position given to the given value, translating to the axis if neccessary.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="vect"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        public static Vector2 TransformPoint(Transform trans, Vector2 vect, DynamicLight.AxisType axis) {
            // The Vector2 converts implicitly to (x, y, 0), so with XZ the point becomes (x, 0, y)
            // and sits at height 0 before Unity applies the transform.
            Vector3 v = TranslateVector3Axis(vect, axis);
            Vector3 p = trans.TransformPoint(v);
            // Any height the transform produced is discarded here.
            return TranslateVector2Axis(p, axis);
        }

        /// <summary>
        /// Transforms the position given to the given value, translating to the axis if neccessary.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="vect"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        public static Vector2 InverseTransformPoint(Transform trans, Vector2 vect, DynamicLight.AxisType axis) {
            Vector3 v = TranslateVector3Axis(vect, axis);
            Vector3 p = trans.InverseTransformPoint(v);
            return TranslateVector2Axis(p, axis);
        }

        /// <summary>
        /// Transforms the direction given to the given value, translating to the axis if neccessary.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="vect"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        public static Vector2 InverseTransformDirection(Transform trans, Vector2 vect, DynamicLight.AxisType axis) {
            // Unlike the point versions, Unity does not apply the transform's position to a
            // direction.
            Vector3 v = TranslateVector3Axis(vect, axis);
            Vector3 p = trans.InverseTransformDirection(v);
            return TranslateVector2Axis(p, axis);
        }

        /// <summary>
        /// These extensions always use the XZ plane with y = 0, whatever axis a light is set to.
        /// </summary>
        public static Vector3 ToVector3(this Vector2 position) {
            return new Vector3(position.x, 0f, position.y);
        }

        public static Vector2 ToVector2(this Vector3 position) {
            return new Vector2(position.x, position.z);
        }
    }
}
