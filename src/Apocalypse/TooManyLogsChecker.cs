/*
 * Watches the engine log rate and reports an error when messages average more than one per two
 * frames. Every message received increments a static counter. Once more than 100 frames have
 * passed since the last checkpoint, the rate over that window is computed and the window restarts.
 */
using System;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse
{
    public class TooManyLogsChecker : IDisposable
    {
        private const float _logPercentWhenError = 0.5f;
        private const int _measureFrameCount = 100;
        private static int _logCount;
        private static int _frameCheckpoint;

#pragma warning disable  RECS0034, RECS0092
        [Inject]
        public TooManyLogsChecker()
        {
            Application.logMessageReceived += ApplicationOnLogMessageReceived;
        }
#pragma warning restore RECS0098

        public void Dispose()
        {
            Application.logMessageReceived -= ApplicationOnLogMessageReceived;
        }

        private void ApplicationOnLogMessageReceived(string logString, string stackTrace, LogType type)
        {
            _logCount++;

            int frameCount = Time.frameCount;
            int delta = frameCount - _frameCheckpoint;
            if (delta > _measureFrameCount)
            {
                // Example: 120 messages over 101 frames give about 1.19 per frame, which is above
                // 0.5, so the error is scheduled.
                float percent = _logCount / (float)delta;
                int logCount = _logCount;

                _logCount = 0;
                _frameCheckpoint = frameCount;

                if (percent > _logPercentWhenError)
                {
                    var message = $"Too many logs - perfomance affected. Log count: {logCount}. Percent: {percent}. Frame count: {delta}.";

                    IDisposable subscription = null;
                    // The error is logged on the next frame rather than inside the log callback.
                    // The subscription disposes itself once it fires, and the error then counts
                    // toward the new window.
                    subscription = Observable.NextFrame().ProfiledSubscribe(x => { subscription.Dispose(); Debug.LogError(message); }, $"{nameof(TooManyLogsChecker)}.LogError");
                }
            }
        }
    }
}
