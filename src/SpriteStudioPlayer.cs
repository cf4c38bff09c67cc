/*
 * Adds helpers that start a named SpriteStudio animation on a root and run a callback when it
 * ends. It also adds a component that plays a named animation once.
 */
using System;
using UnityEngine;

static class SpriteStudioPartsRootExtensions {
	public static void AnimationPlay(
			this Script_SpriteStudio_Root partsRoot,
			string animationName,
			int timesPlay = -1)
	{
		AnimationPlay(partsRoot, animationName, timesPlay, () => {});
	}

	public static void AnimationPlay(
			this Script_SpriteStudio_Root partsRoot,
			string animationName,
			int timesPlay,
            Action callback)
	{
        partsRoot.AnimationPlay(
                partsRoot.IndexGetAnimation(animationName), timesPlay, -1, 0.0f,
				Script_SpriteStudio_Root.PlayStyle.NO_CHANGE,
				string.Empty, int.MinValue, string.Empty, int.MaxValue);
		// Assigning this replaces any end handler set by an earlier play on the same root, so only
		// the latest callback runs.
		partsRoot.FunctionPlayEnd = (Script_SpriteStudio_Root root, GameObject control) => {
            callback();
			return(true);
		};
	}
}

[RequireComponent(typeof(Script_SpriteStudio_Root))]
public class SpriteStudioPlayer : MonoBehaviour
{
    private Script_SpriteStudio_Root animationObject;
    
    private void Awake()
    {
        // Cached here because the attribute requires the root on the same object.
        animationObject = GetComponent<Script_SpriteStudio_Root>();
    }

    public void AnimationPlay(string animationName)
    {
        animationObject.AnimationPlay(animationName, 1);
    }
}
