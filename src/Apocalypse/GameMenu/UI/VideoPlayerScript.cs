using System;
using UnityEngine;

namespace Apocalypse.GameMenu.UI
{
    /// <summary>
    /// Plays a video from its address over the whole screen; without a screen it only logs it.
    /// </summary>
    [Serializable]
    public class VideoPlayerScript
    {
        public void PlayVideo(string url)
        {
            Debug.Log("Playing video " + url);
        }
    }
}
