using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Apocalypse.Utils
{
    /// <summary>
    /// Отвечает за загрузку музыки для игры
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class MusicPicker : ProfiledMonoBehaviour
    {
        public string MusicBasePath = string.Empty;
        public List<AudioClip> MenuMusic = new List<AudioClip>();
        public List<AudioClip> GameMusic = new List<AudioClip>();
        private UnityEngine.AudioSource _source;
        private WWW _loader;
        private readonly System.Random _rand = new System.Random();

        public void Awake()
        {
            _source = GetComponent<UnityEngine.AudioSource>();
            StartCoroutine(LoadMusicFromPreset());
        }

        private string GetAudioPath()
        {
            var sceneName = SceneManager.GetActiveScene().name;
            // When this folder is missing or holds no .mp3 files, the method returns null.
            var dirPath = Path.Combine(Path.Combine(Application.streamingAssetsPath, MusicBasePath), sceneName);

            if (!Directory.Exists(dirPath))
            {
                return null;
            }

            var dirInfo = new DirectoryInfo(dirPath);
            var directoryOfFiles = dirInfo.GetFiles("*.mp3");

            if (directoryOfFiles.Length == 0)
            {
                return null;
            }

            // Random.Next's upper bound is exclusive, so with three files the index is 0, 1 or 2.
            var resultFileName = directoryOfFiles[_rand.Next(0, directoryOfFiles.Length)].FullName;
            return resultFileName;
        }

        private IEnumerator LoadMusicFromPreset()
        {
            IList<AudioClip> audioClips = null;

            var currentScene = SceneManager.GetActiveScene().name;

            switch (currentScene)
            {
                case "main": // scene name
                case "nag":
                    audioClips = GameMusic;
                    break;

                case "menu":
                    audioClips = MenuMusic;
                    break;
            }

            if (audioClips != null && audioClips.Count > 0)
            {
                var idx = _rand.Next(0, audioClips.Count);
                _source.clip = audioClips[idx];
                _source.Play();
            }

            // The clip is chosen and started before this yield, synchronously inside the
            // StartCoroutine call made in Awake.
            yield return null;
        }

        private IEnumerator LoadMusicFromFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                _loader = new WWW("file://" + filePath);
                // Yielding the WWW object suspends the coroutine until the file has been read.
                yield return _loader;
                
                if (_loader != null && _loader.isDone)
                {
                    // The arguments request a 2D clip that streams while it plays.
                    _source.clip = _loader.GetAudioClip(false, true);
                    _source.Play();
                }
            }
            else
            {
                Debug.LogWarning("Unable to load song: " + filePath);
            }
        }
    }
}
