// Stand-in for the native share sheet plugin (ShareManager): prints "share TEXT (W x H image)" and
// reports that the share succeeded.
using System;
using UnityEngine;

public class ShareManager : SingletonMonoBehaviour<ShareManager>
{
	new void Awake()
	{
		if (CheckInstance())
		{
			return;
		}
	}

	public void ShareTwitter(string text, Texture2D image, Action<bool> callback)
	{
		string imageText = image == null ? "no image" : $"{image.width} x {image.height} image";
		UnityEngine.Player.Print($"share {text} ({imageText})");
		if (callback != null)
		{
			callback(true);
		}
	}
}
