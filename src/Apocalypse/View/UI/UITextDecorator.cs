/*
 * Animates a suffix on a UI text, such as cycling loading dots. Updates are throttled to a fixed
 * period measured in unscaled time.
 */
using System;
using UnityEngine.UI;

namespace Apocalypse.View.UI
{
    public class UITextDecorator
    {
        public enum Type
        {
            None,
            LoadingDotsAtTheEnd,
        }

        private readonly Type _decoratorType;
        private readonly float _updateDecoratorPeriod;

        private float _lastUpdateTime;

        private int _currentDecorator;
        private string[] _dots;

        public UITextDecorator(Type decoratorType, float updateDecoratorPeriod)
        {
            _decoratorType = decoratorType;
            _updateDecoratorPeriod = updateDecoratorPeriod;
            Init();
        }

        private void Init()
        {
            switch(_decoratorType)
            {
                case Type.None:
                    break;
                case Type.LoadingDotsAtTheEnd:
                    _dots = new[] {".", "..", "..."};
                    _currentDecorator = 0;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(_decoratorType.ToString());
            }
        }

        /// <summary>
        /// Rewrites the text only when more than the period has passed since the last rewrite.
        /// Unscaled time keeps the animation running when the time scale is slowed or zero. Because
        /// _lastUpdateTime starts at 0, the first rewrite happens once unscaled time exceeds the
        /// period.
        /// </summary>
        public void Decorate(Text textRef, string text)
        {
            if(UnityEngine.Time.unscaledTime - _lastUpdateTime > _updateDecoratorPeriod)
            {
                textRef.text = UpdateDecorator(text);
                _lastUpdateTime = UnityEngine.Time.unscaledTime;
            }
        }

        private string UpdateDecorator(string text)
        {
            switch(_decoratorType)
            {
                case Type.None:
                    return text;
                case Type.LoadingDotsAtTheEnd:
                    // The index advances before it is used, so a fresh decorator shows '..', then
                    // '...', then '.', then '..' again.
                    _currentDecorator++;
                    
                    if (_currentDecorator > _dots.Length - 1)
                    {
                        _currentDecorator = 0;
                    }

                    return text + _dots[_currentDecorator];
                default:
                    throw new ArgumentOutOfRangeException(_decoratorType.ToString());
            }
        }
    }
}
