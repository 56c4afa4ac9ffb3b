/*
 * Shows short player-facing messages through the global GameLog. It keeps at most three
 * single-line messages on screen, removing the oldest by the key that GameLog.Write returned, and
 * mirrors each message into the PlayerAll category, which this class never removes from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Apocalypse.Bootstrap
{
    /// <summary>
    /// Отвечает за отправку сообщений только для игрока, которые так же могут быть выполнены в тестовом и тренировочном режиме через глобальный _GameLog
    /// </summary>
    public class GameLogForPlayer
    {
        private const int _maxMessagesForPlayer = 3;
        private bool _disableDueToExceptionsSometimesOnDevices = true;
        private readonly Queue<string> _playerMessages = new Queue<string>();

        public void Write(string message)
        {
            // While this flag is set, both Write and Clear return before touching GameLog or the
            // queue.
            if (_disableDueToExceptionsSometimesOnDevices)
            {
                return;
            }

            var linesCount = message.Count(x => x == '\n') + 1;
            // A message with any line break allows only one slot, so it clears every earlier one.
            // With three queued, a single-line message removes one, while a two-line message
            // removes all three.
            var maxMessagesForPlayer = linesCount == 1 ? _maxMessagesForPlayer : 1;

            while (_playerMessages.Count >= maxMessagesForPlayer)
            {
                var removeMessageHash = _playerMessages.Dequeue();
                GameLog.Remove(removeMessageHash);
            }

            var messageHash = GameLog.Write(GameLog.Category.Player, message);

            _playerMessages.Enqueue(messageHash);

            GameLog.Write(GameLog.Category.PlayerAll, message + " (-PlayerAll)");
        }

        public void Clear()
        {
            if (_disableDueToExceptionsSometimesOnDevices)
            {
                return;
            }

            while (_playerMessages.Count > 0)
            {
                var removeMessageHash = _playerMessages.Dequeue();
                GameLog.Remove(removeMessageHash);
            }
        }
    }
}
