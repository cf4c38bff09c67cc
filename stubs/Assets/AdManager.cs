// Stand-in for the game's ad networks plugin (AdManager): banner, rectangle, interstitial, movie
// reward and native ads. Each call prints "ad ..."; a movie ad is always ready and plays to the end
// at once; one native ad counts as loaded at start and restartNativeAd loads the next one 3 seconds
// later.
using System.Collections;
using UnityEngine;

public class AdManager : SingletonMonoBehaviour<AdManager>
{
	public enum RAD_MovieStatus
	{
		FinishedPlaying,
		AdClose,
		FailedPlaying,
	}

	/// <summary>
	/// One loaded native ad: a title, a blank image, and the object that takes its clicks.
	/// </summary>
	public class NativeAd
	{
		public string AdTitle;
		public Texture2D AdImage;
		public GameObject ClickListener;

		public NativeAd(string title)
		{
			AdTitle = title;
			AdImage = new Texture2D(64, 64);
		}

		public void setClickListener(GameObject listener)
		{
			ClickListener = listener;
		}
	}

	private const float NativeAdLoadSeconds = 3f;

	private static NativeAd nativeAd;
	private static int nativeAdCount;

	/// <summary>
	/// The native ad loaded last.
	/// </summary>
	public static NativeAd NativeAdObject
	{
		get
		{
			if (nativeAd == null)
			{
				LoadNextNativeAd();
			}
			return nativeAd;
		}
	}

	/// <summary>
	/// True while a native ad is loaded and not yet shown; one counts as loaded at start.
	/// </summary>
	public bool LoadedNavtiveAd = true;

	private GameObject movieRewardTarget;
	private bool loadingNativeAd;

	new void Awake()
	{
		if (CheckInstance())
		{
			return;
		}
		// Each run of the game starts from its first native ad.
		nativeAdCount = 0;
		LoadNextNativeAd();
		LoadedNavtiveAd = true;
		loadingNativeAd = false;
	}

	public void showBanner()
	{
		UnityEngine.Player.Print("ad banner show");
	}

	public void closeBanner()
	{
		UnityEngine.Player.Print("ad banner close");
	}

	public void showRectangle()
	{
		UnityEngine.Player.Print("ad rectangle show");
	}

	public void closeRectangle()
	{
		UnityEngine.Player.Print("ad rectangle close");
	}

	public void showInterstitial()
	{
		UnityEngine.Player.Print("ad interstitial show");
	}

	public bool isReadyMovieAd()
	{
		return true;
	}

	public void setMovieRewardCallback(GameObject target)
	{
		movieRewardTarget = target;
	}

	/// <summary>
	/// Plays the movie to its end: the object set by setMovieRewardCallback gets
	/// MovieRewardCallback(FinishedPlaying), then MovieRewardCallback(AdClose).
	/// </summary>
	public void playMovieAd()
	{
		UnityEngine.Player.Print("ad movie play");
		GameObject target = movieRewardTarget;
		if (target == null)
		{
			return;
		}
		target.SendMessage("MovieRewardCallback", RAD_MovieStatus.FinishedPlaying);
		target.SendMessage("MovieRewardCallback", RAD_MovieStatus.AdClose);
	}

	/// <summary>
	/// Starts loading the next native ad; it counts as loaded a few seconds later.
	/// </summary>
	public void restartNativeAd()
	{
		UnityEngine.Player.Print("ad native load");
		if (loadingNativeAd)
		{
			return;
		}
		loadingNativeAd = true;
		StartCoroutine(LoadNativeAdLater());
	}

	private IEnumerator LoadNativeAdLater()
	{
		yield return new WaitForSeconds(NativeAdLoadSeconds);
		loadingNativeAd = false;
		LoadNextNativeAd();
		LoadedNavtiveAd = true;
	}

	private static void LoadNextNativeAd()
	{
		nativeAdCount++;
		nativeAd = new NativeAd("Native ad " + nativeAdCount);
	}
}
