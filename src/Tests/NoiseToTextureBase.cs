/*
 * Base for noise preview components. Awake creates a child plane with a Diffuse material whose
 * texture shows the noise, generates the noise once, then watches the inspector fields. Subclasses
 * choose the noise through InitializeNoise and may recolour samples by overriding GetPixelColor. A
 * change to size, seed or feature size builds new noise. A change to scale or offset only
 * resamples the existing noise into the texture.
 */
using System;
using Apocalypse.Data.Spatial;
using UniRx;
using UnityEngine;

namespace Tests
{
    public abstract class NoiseToTextureBase : MonoBehaviour
    {
        protected abstract IGeneratorNoise InitializeNoise(int noiseSize);

        [Header("Base settings"), Space]
        [SerializeField, Range(1f, 128)]
        protected int FeatureSize = 4;
        [SerializeField]
        protected string Seed = string.Empty;
        [SerializeField]
        protected int TextureSize = 128;
        [SerializeField, Range(1f, 5)]
        protected double TextureScale = 1.0;
        [SerializeField]
        protected Vector2 TextureOffset = Vector2.zero;
        [SerializeField]
        protected FilterMode TextureFilterMode = FilterMode.Trilinear;
        
        /// <summary>
        /// Replaced on each UpdateNoise; UpdateTexture only reads it, so it needs UpdateNoise to
        /// have run first.
        /// </summary>
        private IGeneratorNoise _noise;
        private Texture2D _texture;

        protected void Awake()
        {
            InitializeComponents();
            UpdateNoise();

            // UniRx polls these values every frame and calls the matching update when one differs
            // from its last value.
            base.transform.ObserveEveryValueChanged(_ => FeatureSize).Subscribe(_ => UpdateNoise());
            base.transform.ObserveEveryValueChanged(_ => TextureSize).Subscribe(_ => UpdateNoise());
            base.transform.ObserveEveryValueChanged(_ => Seed).Subscribe(_ => UpdateNoise());
            base.transform.ObserveEveryValueChanged(_ => TextureScale).Subscribe(_ => UpdateTexture());
            base.transform.ObserveEveryValueChanged(_ => TextureOffset).Subscribe(_ => UpdateTexture());
        }

        private void InitializeComponents()
        {
            //plane for rendering noise
            GameObject plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
            plane.transform.parent = transform;
            plane.transform.localPosition = Vector3.zero;

            Material material = new Material(Shader.Find("Diffuse"));
            plane.GetComponent<MeshRenderer>().sharedMaterial = material;

            //texture
            _texture = new Texture2D(TextureSize, TextureSize, TextureFormat.RGB24, false);
            _texture.filterMode = TextureFilterMode;
            _texture.wrapMode = TextureWrapMode.Clamp;

            material.mainTexture = _texture;
        }

        protected void UpdateNoise()
        {
            // Builds a new noise object sized to the current TextureSize rather than reusing the
            // old one.
            _noise = InitializeNoise(TextureSize);

            _texture.Resize(TextureSize, TextureSize);
            // An empty Seed draws a random integer from 0 to 9999; otherwise the string's hash
            // code is the seed.
            _noise.GenerateNoise((string.IsNullOrEmpty(Seed)) ? UnityEngine.Random.Range(0, 10000) : Seed.GetHashCode(), Math.Max(1, FeatureSize));
            UpdateTexture();
        }

        protected void UpdateTexture()
        {
            for (int i = 0; i < TextureSize; i++)
            {
                for (int j = 0; j < TextureSize; j++)
                {
                    // The offset is truncated to whole cells, so an offset x of 3.7 samples from
                    // column 3.
                    double value = _noise.Sample(
                        i + (int)TextureOffset.x,
                        j + (int)TextureOffset.y,
                        TextureScale
                    );
                    // i is the texture column (x) and j the row (y).
                    _texture.SetPixel(i, j, GetPixelColor(value));
                }
            }

            // Pixel writes stay on the CPU side until Apply uploads them.
            _texture.Apply();
        }

        protected virtual Color GetPixelColor(double value)
        {
            // By default the sample is used directly as brightness, so only the 0..1 range maps to
            // distinct grays.
            float grayscale = (float)value;
            return new Color(grayscale, grayscale, grayscale, 1.0f);
        }
    }
}
