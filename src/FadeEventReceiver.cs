/*
 * Turns end-of-fade calls into callbacks that other code assigns, invoking each callback one frame
 * after the call through a coroutine on this component.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class FadeEventReceiver : MonoBehaviour
{
	/// <summary>
	/// These start as no-op delegates, so an end call made before any callback is assigned does
	/// nothing.
	/// </summary>
	private Action fadeInCallback = () => {};

	private Action fadeOutCallback = () => {};

	public Action FadeInCallback { set { fadeInCallback = value; } }
	public Action FadeOutCallback { set { fadeOutCallback = value; } }

	private Animator animator;
	public  Animator Animator
	{
		get	{ return animator ?? (animator = GetComponent<Animator>()); }
	}

	public void EndFadeIn()
	{
		StartCoroutine(_EndFadeIn());
	}

	private IEnumerator _EndFadeIn()
	{
		yield return null;
		fadeInCallback();
	}

	public void EndFadeOut()
	{
		StartCoroutine(_EndFadeOut());
	}

	private IEnumerator _EndFadeOut()
	{
		yield return null;
		fadeOutCallback();
	}
}
