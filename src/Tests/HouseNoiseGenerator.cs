/*
 * Noise preview for HouseNoise with an adjustable house frequency, painting each sample by the
 * value band it falls in.
 */
using System;
using Apocalypse.Data.Spatial;
using UniRx;
using UnityEngine;

namespace Tests
{
    public class HouseNoiseGenerator : NoiseToTextureBase
    {
        [Header("HouseNoiseGenerator"), Space]
        [SerializeField, Range(0, 1)]
        protected float HouseFrequency = 0.1f;

        protected void Start()
        {
            // Start runs after the base Awake has built the texture, so a HouseFrequency change
            // can regenerate the noise safely.
            base.transform.ObserveEveryValueChanged(_ => HouseFrequency).Subscribe(_ => UpdateNoise());
        }

        protected override IGeneratorNoise InitializeNoise(int noiseSize)
        {
            return new HouseNoise(noiseSize, HouseFrequency);
        }

        protected override Color GetPixelColor(double value)
        {
            // The sample is scaled by 255 before banding: for example, 0.6 becomes 153, which
            // falls in the green band, and 0 or below gives black.
            value *= 255;
            if (value > 192) return Color.red;
            if (value > 128) return Color.green;
            if (value > 64) return Color.blue;
            if (value > 0) return Color.white;
            return Color.black;
        }
    }
}
