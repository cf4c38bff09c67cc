using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// サウンドマネージャ。BGMとSEを鳴らし、サウンドのオン/オフを持つ
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	private static readonly string EnabledSoundTag = "EnabledSound";

	public AudioSource bgmSource;
	public AudioSource seSource;

	private bool enabledSound = true;
	/// <summary>BGMの初期ミキサーグループ</summary>
	private AudioMixerGroup defaultBGMMixerGroup;

	/// <summary>
	/// Applied at once through AudioListener.volume; kept only by SaveEnabledSound.
	/// </summary>
	public bool EnabledSound
	{
		get { return enabledSound; }
		set
		{
			enabledSound = value;
			AudioListener.volume = value ? 1f : 0f;
		}
	}

	new void Awake()
	{
		if (CheckInstance())
			return;

		defaultBGMMixerGroup = bgmSource.outputAudioMixerGroup;
		EnabledSound = DataManager.LoadOrDefault(EnabledSoundTag, true);
	}

	public void SaveEnabledSound(bool value)
	{
		DataManager.Save(EnabledSoundTag, value);
	}

	/// <summary>
	/// Plays the clip at the Resources path once over whatever else is playing.
	/// </summary>
	public void PlaySE(string path)
	{
		seSource.PlayOneShot(Resources.Load<AudioClip>(path));
	}

	/// <summary>
	/// Replaces the BGM with the clip at the Resources path, looped.
	/// </summary>
	public void PlayBGM(string path)
	{
		bgmSource.clip = Resources.Load<AudioClip>(path);
		bgmSource.loop = true;
		bgmSource.Play();
	}

	public void ChangeBGMAudioMixerGroup(AudioMixerGroup group)
	{
		bgmSource.outputAudioMixerGroup = group;
	}

	/// <summary>
	/// Back to the group the BGM source had at Awake.
	/// </summary>
	public void ResetBGMAudioMixerGroup()
	{
		bgmSource.outputAudioMixerGroup = defaultBGMMixerGroup;
	}
}
