/*
 * Shows a lobby character that waves when activated while already visible, or is shown and reset
 * when hidden, optionally playing a sound. Sounds cycle in array order, continuing after the clip
 * the AudioSource last held.
 */
using System;

using Apocalypse.View.Profiler;

using UnityEngine;

namespace GameMenu
{
	public class LobbyCharacterView : ProfiledMonoBehaviour
	{
		private static readonly string ResetTrigger = "ResetTrigger";
		private static readonly string WaveTrigger = "WaveTrigger";
		
		[SerializeField]
		protected Animator Animator;
		
		[SerializeField]
		protected string SkinName;
		
		[SerializeField]
		protected AudioClip[] Sounds;
		
		private AudioSource _audio;
		private bool _activated;

		public string SkinId
		{
			get { return SkinName; }
		}
		
		protected void Awake()
		{
			// Init links.
			if (Animator == null)
			{
				Animator = GetComponent<Animator>();
			}

			_audio = GetComponent<AudioSource>();
			
			LateUpdate = OnLateUpdate;
		}
		
		private void OnLateUpdate()
		{
			// Drops any wave trigger not consumed this frame so it cannot fire later.
			Animator.ResetTrigger(WaveTrigger);
		}
		
		public void Activate(bool withSound)
		{
			if (gameObject.activeSelf)
			{
				if (Animator.isInitialized)
				{
					Animator.SetTrigger(WaveTrigger);
				}
			}
			else
			{
				gameObject.SetActive(true);
				
				if (Animator.isInitialized)
				{
					Animator.SetTrigger(ResetTrigger);
				}
			}

			if (withSound)
			{
				PlayRandomSound();
			}
		}

		public void Deactivate()
		{
			gameObject.SetActive(false);
		}

		private void PlayRandomSound()
		{
			// Skips rather than interrupting a clip that is still playing.
			if (Sounds.Length == 0 || _audio == null || _audio.isPlaying)
			{
				return;
			}

			if (!_audio.enabled)
			{
				return;
			}
			
			var clip = Sounds[GetNextSoundIdx()];
			_audio.clip = clip;
			_audio.loop = false;
			_audio.Play();
		}

		private int GetNextSoundIdx()
		{
			if (Sounds.Length <= 1)
			{
				return 0;
			}
			
			// A clip not in the array gives -1, so playback starts at index 0; with three sounds,
			// index 2 wraps to 0.
			int idx = Array.IndexOf(Sounds, _audio.clip);
			return (idx + 1) % Sounds.Length;
		}
	}
}
