/*
 * Holds the game's fixed strings and lookup data: localized sheet names, the share-text builder
 * and its URLs, external store and policy addresses, ad network identifiers in a release set and a
 * DEV_ set, and the tags under which save data is stored. All fields are static readonly, so their
 * values are fixed when the type is initialized. ShareText is the only member that computes
 * anything: it pulls a format string from the language manager and fills it with a stage number
 * and the two share URLs. The save tags are passed to DataManager as tag names.
 */
using UnityEngine;

/// <summary>
/// 定数
/// </summary>
public static class Const
{
	/// <summary>
	/// Pairs a sheet name with the class name used for it. The one-argument constructor uses the
	/// same string for both.
	/// </summary>
	public class SheetData
	{
		public string name;
		public string className;
		
		public SheetData(string name) : this(name, name) { }
		public SheetData(string name, string className)
		{
			this.name = name;
			this.className = className;
		}
	}
	
	/// <summary>
	/// シート名定義
	/// </summary>
	public static readonly string UILangJapanDataSheet = "UILangJapanData";
	public static readonly string UILangEnglishDataSheet = "UILangEnglishData";
	public static readonly string UILangChineseSimplifiedDataSheet = "UILangChineseSimplifiedData";
	public static readonly string UILangChineseTraditionaldDataSheet = "UILangChineseTraditionaldData";
	/// <summary>
	/// Static field initializers run in text order, so the four sheet-name strings must stay
	/// declared above this array, or it would be built from null names. The order here is Japanese,
	/// English, simplified Chinese, then traditional Chinese.
	/// </summary>
	public static readonly SheetData[] LanguageSheetNameList =
	{
		new SheetData(UILangJapanDataSheet),
		new SheetData(UILangEnglishDataSheet),
		new SheetData(UILangChineseSimplifiedDataSheet),
		new SheetData(UILangChineseTraditionaldDataSheet),
	};

	/// <summary>
	/// 共有文章テキスト
	/// </summary>
	private static readonly int ShareTextFormatId						= 3001;
	/// <summary>
	/// Looks up the format by ShareTextFormatId through the LanguageManager instance on every call,
	/// with no caching. It then fills {0} with numbering, {1} with the iOS URL and {2} with the
	/// Android URL; for example, numbering 5 puts "5" wherever {0} appears. string.Format ignores
	/// arguments the format does not reference.
	/// </summary>
	public static string ShareText(int numbering)						{ return string.Format(SingletonMonoBehaviour<LanguageManager>.Instance.GetWordUI(ShareTextFormatId), numbering, ShareURLiOS, ShareURLAndroid); }
	
	/// <summary>
	/// 共有URL
	/// </summary>
	public static readonly string ShareURLiOS							= "http://share.example/ios";
	public static readonly string ShareURLAndroid						= "http://share.example/android";

	/// <summary>
	/// 外部リンクURL
	/// </summary>
	public static readonly string ZalraraPrivacyPolicy					= "http://www.developer.example/public/privacy/";
	public static readonly string DeveloperURL							= "market://search?q=pub:ZALRARA Co., Ltd.";
	public static readonly string ReviewURL								= "market://details?id=jp.zalrara.radish";
	public static readonly string StoreOjichuURL						= "market://details?id=com.zalrara.Ojichu";

	/// <summary>
	/// i-mobile ID
	/// </summary>
	public static readonly string IMobilePublisherId					= "YOUR_IMOBILE_PUBLISHER_ID";
	public static readonly string IMobileMediaId						= "YOUR_IMOBILE_MEDIA_ID";
	public static readonly string IMobileSpotIdBanner					= "YOUR_IMOBILE_SPOT_ID_BANNER";
	public static readonly string IMobileSpotIdRectangle				= "YOUR_IMOBILE_SPOT_ID_RECTANGLE";
	public static readonly string IMobileSpotIdInterstitial				= "YOUR_IMOBILE_SPOT_ID_INTERSTITIAL";
	public static readonly string IMobileSpotIdNativeAd					= "YOUR_IMOBILE_SPOT_ID_NATIVE_AD";

	/// <summary>
	/// AdMob UnitId
	/// </summary>
	public static readonly string AdMobInterstitialUnitId				= "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	public static readonly string AdMobBannerUnitId						= "YOUR_ADMOB_BANNER_UNIT_ID";
	public static readonly string AdMobNativeUnitId						= "YOUR_ADMOB_NATIVE_UNIT_ID";

	/// <summary>
	/// Viidle UnitId
	/// </summary>
	public static readonly string ViidleInterstitialUnitId				= "YOUR_VIIDLE_INTERSTITIAL_UNIT_ID";
	public static readonly string ViidleRewardUnitId					= "YOUR_VIIDLE_REWARD_UNIT_ID";
	
	/// <summary>
	/// 開発用(i-mobile) ID
	/// </summary>
	public static readonly string DEV_IMobilePublisherId				= "YOUR_DEV_IMOBILE_PUBLISHER_ID";
	public static readonly string DEV_IMobileMediaId					= "YOUR_DEV_IMOBILE_MEDIA_ID";
	public static readonly string DEV_IMobileSpotIdBanner				= "YOUR_DEV_IMOBILE_SPOT_ID_BANNER";
	public static readonly string DEV_IMobileSpotIdRectangle			= "YOUR_DEV_IMOBILE_SPOT_ID_RECTANGLE";
	public static readonly string DEV_IMobileSpotIdInterstitial			= "YOUR_DEV_IMOBILE_SPOT_ID_INTERSTITIAL";
	public static readonly string DEV_IMobileSpotIdNativeAd				= "YOUR_DEV_IMOBILE_SPOT_ID_NATIVE_AD";

	/// <summary>
	/// 開発用(AdMob) UnitId
	/// </summary>
	public static readonly string DEV_AdMobInterstitialUnitId			= "ca-app-pub-3940256099942544/1033173712";
	public static readonly string DEV_AdMobBannerUnitId					= "ca-app-pub-3940256099942544/6300978111";
	public static readonly string DEV_AdMobNativeUnitId					= "ca-app-pub-3940256099942544/1072772517";

	/// <summary>
	/// 開発用(Viidle) UnitId
	/// </summary>
	public static readonly string DEV_ViidleInterstitialUnitId			= "YOUR_VIIDLE_INTERSTITIAL_UNIT_ID";
	public static readonly string DEV_ViidleRewardUnitId				= "YOUR_VIIDLE_REWARD_UNIT_ID";
	
	/// <summary>
	/// セーブ ゲームデータ識別ID
	/// </summary>
	public static readonly string RadishGameDataTag						= "RadishGameData";
	public static readonly string TotalPlayTimeTag						= "TotalPlayTime";
	public static readonly string TotalPlayCountTag						= "TotalPlayCount";
	public static readonly string SelectStageTag						= "SelectStageData";
	public static readonly string StageClearIndexTag					= "StageClearIndex";
	public static readonly string StageClearOverrideFlagTag				= "StageClearOverrideFlag";
	public static readonly string StageSkipIndexTag						= "StageSkipIndex";
	public static readonly string LanguageDataTypeTag					= "LanguageDataType";
	public static readonly string DefaultScreenHalfHeightTag			= "DefaultScreenHalfHeight";
	public static readonly string DefaultScreenHalfWidthTag				= "DefaultScreenHalfWidth";
	public static readonly string ReviewDisableTag						= "ReviewDisableTag";
	public static readonly string OjimonDisableTag						= "OjimonDisableTag";
}
