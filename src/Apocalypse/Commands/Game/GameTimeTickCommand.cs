/*
 * Advances the in-game clock on every unpaused step and writes days, hours, minutes and the total
 * minutes and seconds back into GameTime. The clock counts from the hour GameTime held when the
 * command was built.
 */
using System;
using Apocalypse.Model;
using Zenject;

namespace Apocalypse.Commands.Game
{
    public class GameTimeTickCommand : GameCommand
    {
        private readonly GameTime _gameTime;
        private readonly TimeSpan _startHour;
        private float _accumulatedTime;

        public GameTimeTickCommand(GameTime gameTime)
        {
            _gameTime = gameTime;
            // Only the whole starting hour is captured; any minutes already in GameTime at
            // construction are not carried over.
            _startHour = TimeSpan.FromHours(gameTime.Hours.Value);
            _accumulatedTime = 0;
        }

        public override void Dispose()
        {
        }

        protected override GameCommandStatus PerformStep()
        {
            if (_gameTime.IsPaused())
            {
                return GameCommandStatus.InProgress;
            }

            // Each tick adds 60 times ConstantTickTime seconds of game time. With 0.05 that is 3
            // game seconds per tick.
            _accumulatedTime += _gameTime.ConstantTickTime * 60;

            TimeSpan time = _startHour.Add(TimeSpan.FromSeconds(_accumulatedTime));
            // Example: starting hour 22 plus 7200 accumulated seconds gives 24 hours, so Days
            // becomes 1 and Hours becomes 0.
            _gameTime.Days.Value = time.Days;
            _gameTime.Hours.Value = time.Hours;
            _gameTime.Minutes.Value = time.Minutes;
            _gameTime.TotalMinutes.Value = (int)time.TotalMinutes;
            _gameTime.TotalSeconds.Value = (int)time.TotalSeconds;
            return GameCommandStatus.InProgress;
        }
    }
}
