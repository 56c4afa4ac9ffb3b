/*
 * Accumulates light, shadow, colour and ambient for one sample of the lighting grid. Finalize then
 * blends the sample with its four neighbours into FinalColor, whose alpha carries the light level.
 * A new sample starts fully lit (light 1) with the given ambient, which defaults to white.
 */
using Apocalypse.Data.Geometry;
using UnityEngine;

namespace Apocalypse.View.Lightning
{
    class VertexColor
    {
        public Color FinalColor;

        /// <summary>
        /// Light level starting at 1. AddShadow caps it at 1 minus the shadow and AddLight raises
        /// it to the light value, so a light added after a shadow can undo the shadow, but a later
        /// shadow still caps an earlier light.
        /// </summary>
        private float _light;
        private Color _color;
        private Color _ambient;

        public VertexColor() : this(Default)
        {
        }

        public VertexColor(Color ambientColor)
        {
            _ambient = ambientColor;
            _color = Color.black;
            _light = 1;
            FinalColor = _ambient;
            FinalColor.a = 1;
        }

        public static Color Default => Color.white;

        public void AddShadow(float shadowValue)
        {
            var p0 = 1 - shadowValue;
            _light = p0 < _light ? p0 : _light;
        }

        public void AddLight(Color color, float value)
        {
            AddColor(color*value);
            _light = value > _light ? value : _light;
        }

        public void AddColor(Color value)
        {
            _color = Color.Lerp(_color, value, 0.5f);
            _color = value;
        }

        public void SetAmbient(Color value)
        {
            _ambient = value;
        }

        public void Finalize(VertexColor[] neighbours)
        {
            var mixedLight = _light;
            var mixedAmbient = (Vector4) _ambient;

            foreach (var neighbour in neighbours)
            {
                // A missing neighbour counts as a default sample, light 1 and white ambient, the
                // same as a new VertexColor.
                if (neighbour == null)
                {
                    mixedLight += 1f;
                    mixedAmbient += Vector4.one;
                    continue;
                }

                mixedLight += neighbour._light;
                mixedAmbient += (Vector4) neighbour._ambient;
            }

            mixedAmbient = mixedAmbient/ (neighbours.Length + 1);

            FinalColor = (Color)mixedAmbient + _color;
            // Alpha averages five light levels: own light 0.5 with four missing neighbours gives
            // 4.5 / 5 = 0.9, which is then passed through ExpValue.
            FinalColor.a = GetExpValue(mixedLight, neighbours.Length + 1); 
        }

        private float GetLinearValue(float mixedLight, int total)
        {
            return mixedLight/total;
        }

        private float GetCubicValue(float mixedLight, int total)
        {
            return mixedLight*mixedLight/(total*total);
        }

        private float GetExpValue(float mixedLight, int total)
        {
            return MathExtensions.ExpValue(mixedLight / total);
        }

        private float SoftLight1(float a, float b)
        {
            return (1 - 2*b)*a*a + 2*b*a;
        }

        public void MixAmbient(VertexColor[] neighbours)
        {
            var mixedAmbient = (Vector4)_ambient;

            foreach (var neighbour in neighbours)
            {
                // A missing neighbour contributes this sample's own ambient, which pulls the
                // average toward it.
                mixedAmbient += neighbour != null 
                    ? (Vector4) neighbour._ambient 
                    : (Vector4) _ambient;
            }

            _ambient = (Color) mixedAmbient / (neighbours.Length + 1);
        }

        public void BlackOut()
        {
            FinalColor = Color.black;
        }
    }
}
