/*
 * Builds sine and cosine lookup tables once, in the static constructor, for whole degrees 0 to
 * 359, indexed by degree, so SinArray[90] is 1 and CosArray[0] is 1.
 */
namespace Light2D.Core
{
    #region using directives

    using System;
    using UnityEngine;

    #endregion

    public struct PseudoSinCos
    {
        #region fields

        internal static readonly float[] SinArray;
        internal static readonly float[] CosArray;

        #endregion

        static PseudoSinCos()
        {
            SinArray = new float[360];
            CosArray = new float[360];

            for (var i = 0; i < 360; i++)
            {
                SinArray[i] = (float)Math.Sin(i*Mathf.Deg2Rad);
                CosArray[i] = (float)Math.Cos(i*Mathf.Deg2Rad);
            }
        }
    }
}
