// Stand-in for Unity's Animator. Parameters and triggers are kept; the host stands in for the
// animator controller's clips: a clip started by a trigger (or the state the object starts in
// when the animator is enabled) lasts its length in scaled time and then sends its animation
// events to the object, as the clip's events would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public class AnimatorClip
	{
		/// <summary>The trigger that starts the clip; empty for the state the animator starts in.</summary>
		public string trigger = "";
		public float length;
		/// <summary>Method names, or "Method:argument", sent at the clip's end.</summary>
		public string[] events = new string[0];
		/// <summary>Objects the clip's curves keep active while its state lasts; other states hide them.</summary>
		public GameObject[] shows = new GameObject[0];
	}

	public class Animator : Behaviour
	{
		public List<AnimatorClip> clips = new List<AnimatorClip>();
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] AnimatorClip playing;
		[NonSerialized] float elapsed;

		/// <summary>Host API: the clip a trigger (or "" for the start state) plays.</summary>
		public Animator Clip(string trigger, float length, params string[] events)
		{
			clips.Add(new AnimatorClip { trigger = trigger, length = length, events = events });
			return this;
		}

		public void SetTrigger(string name)
		{
			Player.Print($"animator {gameObject.name} {name}");
			Play(name);
		}
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
		public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0f;

		void OnEnable() => Play("");

		void Play(string trigger)
		{
			var clip = clips.FirstOrDefault(c => c.trigger == trigger);
			if (clip == null) return;
			foreach (var other in clips)
				foreach (var go in other.shows) go.SetActive(other == clip);
			playing = clip;
			elapsed = 0;
		}

		void Update()
		{
			if (playing == null) return;
			elapsed += Time.deltaTime;
			if (elapsed < playing.length - 1e-5f) return;
			var clip = playing;
			playing = null;
			foreach (var e in clip.events)
			{
				var parts = e.Split(new[] { ':' }, 2);
				gameObject.SendMessage(parts[0], parts.Length > 1 ? parts[1] : null);
			}
		}
	}
}
