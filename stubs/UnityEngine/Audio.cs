// Stand-in for Unity's audio: sources print `sound CLIP` when a clip plays and can be heard.
using System;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public void Play() => Sound(clip);
		public void PlayOneShot(AudioClip oneShot) => Sound(oneShot);

		void Sound(AudioClip played)
		{
			if (played != null && !mute && AudioListener.volume > 0f && isActiveAndEnabled)
				Player.Print($"sound {played.name}");
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		/// <summary>The snapshot last transitioned to.</summary>
		public AudioMixerSnapshot current;
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer;
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer;
		public void TransitionTo(float timeToReach) => audioMixer.current = this;
	}
}
