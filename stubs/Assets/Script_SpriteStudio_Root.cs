// Stand-in for the SpriteStudio player's root (Script_SpriteStudio_Root): holds a table of
// animation names with their lengths in seconds (given by the host), plays one at a time and
// prints "spritestudio OBJECT ANIMATION". A play of n times ends after n lengths of game time,
// counted in Update (so only while the object is active), and then calls FunctionPlayEnd; a play
// of 0 or -1 times loops and never ends.
using System;
using UnityEngine;

public class Script_SpriteStudio_Root : MonoBehaviour
{
	public enum PlayStyle
	{
		NO_CHANGE = -1,
	}

	public string[] animationNames = new string[0];
	public float[] animationLengths = new float[0];
	public Material[] TableMaterial = new Material[0];

	/// <summary>
	/// Called when a play of a positive number of times ends. It is read at that moment, so a
	/// handler set just after AnimationPlay is the one called.
	/// </summary>
	public Func<Script_SpriteStudio_Root, GameObject, bool> FunctionPlayEnd;

	private const float EndMargin = 1e-4f;

	private bool isPlaying;
	private float playTimeLeft;

	public int IndexGetAnimation(string animationName)
	{
		if (animationNames == null)
		{
			return -1;
		}
		return Array.IndexOf(animationNames, animationName);
	}

	public bool AnimationPlay(int index, int timesPlay, int frameInitial, float rateTime, PlayStyle style,
		string labelStart, int offsetStart, string labelEnd, int offsetEnd)
	{
		if (index < 0 || animationNames == null || index >= animationNames.Length)
		{
			return false;
		}

		string animationName = animationNames[index];
		UnityEngine.Player.Print($"spritestudio {name} {animationName}");

		// A new play replaces the one playing.
		isPlaying = true;
		if (timesPlay > 0)
		{
			float length = (animationLengths != null && index < animationLengths.Length) ? animationLengths[index] : 0f;
			playTimeLeft = length * timesPlay;
		}
		else
		{
			playTimeLeft = float.PositiveInfinity;
		}
		return true;
	}

	private void Update()
	{
		if (!isPlaying || float.IsPositiveInfinity(playTimeLeft))
		{
			return;
		}

		playTimeLeft -= Time.deltaTime;
		// The small margin keeps float rounding from adding a frame (e.g. 0.5 s is 30 frames at 60).
		if (playTimeLeft > EndMargin)
		{
			return;
		}

		// The play ends before the handler runs, so the handler may start the next one.
		isPlaying = false;
		Func<Script_SpriteStudio_Root, GameObject, bool> handler = FunctionPlayEnd;
		if (handler != null)
		{
			handler(this, gameObject);
		}
	}
}
