/*
 * Tints a Light according to the game time of day, blending linearly between four colours set for
 * 0h, 6h, 12h and 18h.
 */
using UnityEngine;
using Apocalypse;
using Apocalypse.Model;
using Apocalypse.Utils;
using UniRx.Triggers;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class LightView : Profiler.ProfiledMonoBehaviour
    {
        [SerializeField]
        private Color ColorAt12h;
        [SerializeField]
        private Color ColorAt18h;
        [SerializeField]
        private Color ColorAt24h;
        [SerializeField]
        private Color ColorAt6h;
        private int _changeColorPeriod;
        private Color[] _colors;
        private GameTime _gameTime;
        private Light _light;

		[Inject]
        public void Construct(World world)
        {
			_gameTime = world.GameTime;
            _light = GetComponent<Light>();

            _colors = new[]
            {
                ColorAt24h,
                ColorAt6h,
                ColorAt12h,
                ColorAt18h
            };

            // 1440 minutes a day spread over four colours gives each colour a 360-minute span.
            _changeColorPeriod = 1440 / _colors.Length;
        }

        private void UpdateLight()
        {
            // For example, 15:00 gives 900 minutes, index 2 (the 12h colour) and next index 3
            // (18h), with delta 180/360 = 0.5, so the light sits halfway between them; after 18:00
            // the next index wraps to 0.
            var minutes = _gameTime.Hours.Value * 60 + _gameTime.Minutes.Value;
            var index = minutes / _changeColorPeriod;
            var firstColor = _colors[index];
            var secondColor = _colors[index + 1 == _colors.Length ? 0 : index + 1];
            var delta = minutes % _changeColorPeriod / (float) _changeColorPeriod;
            _light.color = Color.Lerp(firstColor, secondColor, delta);
        }
    }
}
