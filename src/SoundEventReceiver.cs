/*
 * Plays a sound effect named by an event, loaded from the Sounds/SE folder.
 */
using UnityEngine;

public class SoundEventReceiver : MonoBehaviour
{
	public void OnPlaySE(string filename)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE($"Sounds/SE/{filename}");
	}
}
