/*
 * Noise preview for RoadNoise. It exposes four extra generation parameters, and changing any of
 * them regenerates the noise. Samples are drawn with the base grayscale colouring.
 */
using Apocalypse.Data.Spatial;
using UniRx;
using UnityEngine;

namespace Tests
{
    public class RoadNoiseGenerator : NoiseToTextureBase
    {
        [Header("RoadNoiseGenerator"), Space]
        [SerializeField, Range(0, 1)]
        protected float RoadFrequency = 0.1f;
        [SerializeField, Range(0, 20)]
        protected int Passes = 10;
        [SerializeField]
        protected int RoadCrossingFreq = 7;
        [SerializeField]
        protected int RoadTriCrossingFreq = 9;

        protected void Start()
        {
            // These subscriptions are made in Start, after the base Awake has created the texture
            // and the first noise.
            base.transform.ObserveEveryValueChanged(_ => RoadFrequency).Subscribe(_ => UpdateNoise());
            base.transform.ObserveEveryValueChanged(_ => Passes).Subscribe(_ => UpdateNoise());
            base.transform.ObserveEveryValueChanged(_ => RoadCrossingFreq).Subscribe(_ => UpdateNoise());
            base.transform.ObserveEveryValueChanged(_ => RoadTriCrossingFreq).Subscribe(_ => UpdateNoise());
        }

        protected override IGeneratorNoise InitializeNoise(int noiseSize)
        {
            // The inspector values are passed in the order frequency, passes, crossing frequency,
            // tri-crossing frequency.
            return new RoadNoise(noiseSize, RoadFrequency, Passes, RoadCrossingFreq, RoadTriCrossingFreq);
        }
    }
}
