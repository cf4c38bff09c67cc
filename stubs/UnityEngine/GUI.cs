// Stand-in for Unity's immediate-mode GUI and WWW: GUI keeps what OnGUI drew in the last frame;
// WWW reads a local file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static Color color = Color.white;
		/// <summary>What OnGUI drew in the last frame, one entry a call.</summary>
		public static readonly List<string> Drawn = new List<string>();

		internal static void BeginFrame()
		{
			Drawn.Clear();
			color = Color.white;
		}
		public static void Label(Rect position, string text) => Drawn.Add($"label {text}");
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) =>
			Drawn.Add($"texture {image.width}x{image.height} at {position.x},{position.y} alpha {color.a}");
	}

	public class WWW
	{
		public string url { get; }
		public bool isDone { get; }
		public string error { get; }
		public byte[] bytes { get; }
		public Texture2D texture => bytes != null ? Texture2D.FromPng(bytes) : new Texture2D(8, 8);

		public WWW(string url)
		{
			this.url = url;
			try { bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url); }
			catch (Exception e) { error = e.Message; }
			isDone = true;
		}
	}
}
