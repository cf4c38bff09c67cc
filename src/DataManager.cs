/*
 * Wraps ES2 and PlayerPrefs storage behind string tags. All storage calls go through the composite
 * key "filename?tag=tag", with "SaveData" as the file when no filename is given. The key is used
 * either as an ES2 path (Save, Load, Exists, Remove) or as a PlayerPrefs key (the Backup methods).
 * SaveAndBackup writes to both stores, so its value can later be read back from PlayerPrefs with
 * LoadBackup. The write and delete methods finish with PlayerPrefs.Save so that pending preference
 * changes are flushed to disk.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

// Easy Serializationの「ES2」静的クラスで使用するタグには、特殊文字「?」「&」を含むことはできません。

/// <summary>
/// データ管理
/// </summary>
public static class DataManager
{
	/// <summary>
	/// デフォルト ファイル名
	/// </summary>
	private static readonly string defaultFilename = "SaveData";

	/// <summary>
	/// セーブ
	/// </summary>
	public static void Save(string tag, object value)
	{
		Save(defaultFilename, tag, value);
	}
	public static void Save(string filename, string tag, object value)
	{
		// For the tag "TotalPlayCount" and the default file, this yields
		// "SaveData?tag=TotalPlayCount".
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		ES2.Save(value, filetag);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// ロード or 無ければデフォルト
	/// </summary>
	public static T LoadOrDefault<T>(string tag, T defaultValue)
	{
		// Checking first means a missing tag returns defaultValue instead of reaching ES2.Load.
		// This overload only looks in the default file.
		if (Exists(tag))
		{
			return Load<T>(tag);
		}
		
		return defaultValue;
	}

	/// <summary>
	/// ロード
	/// </summary>
	public static T Load<T>(string tag)
	{
		return Load<T>(defaultFilename, tag);
	}
	public static T Load<T>(string filename, string tag)
	{
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		return ES2.Load<T>(filetag);
	}

	/// <summary>
	/// 存在確認
	/// </summary>
	public static bool Exists(string tag)
	{
		return Exists(defaultFilename, tag);
	}
	public static bool Exists(string filename, string tag)
	{
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		return ES2.Exists(filetag);
	}

	/// <summary>
	/// 削除
	/// </summary>
	public static void Remove(string tag)
	{
		Remove(defaultFilename, tag);
	}
	public static void Remove(string filename, string tag)
	{
		// An absent tag returns early, so nothing is deleted and PlayerPrefs is not flushed.
		if (Exists(filename, tag) == false)
		{
			return;
		}

		string filetag = string.Format("{0}?tag={1}", filename, tag);
		ES2.Delete(filetag);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// セーブ & バックアップ
	/// </summary>
	public static void SaveAndBackup(string tag, string value)
	{
		SaveAndBackup(defaultFilename, tag, value);
	}
	public static void SaveAndBackup(string filename, string tag, string value)
	{
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		ES2.Save(value, filetag);
		// The PlayerPrefs key is the same composite string as the ES2 path, which is what lets
		// LoadBackup with the same filename and tag find this copy.
		PlayerPrefs.SetString(filetag, value);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// バックアップ
	/// </summary>
	public static void SaveBackup(string tag, string value)
	{
		SaveBackup(defaultFilename, tag, value);
	}
	public static void SaveBackup(string filename, string tag, string value)
	{
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		PlayerPrefs.SetString(filetag, value);
		PlayerPrefs.Save();
	}
	public static void SaveBackup(string tag, int value)
	{
		SaveBackup(defaultFilename, tag, value);
	}
	public static void SaveBackup(string filename, string tag, int value)
	{
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		// PlayerPrefs stores int, float and string values separately, so read each backup with the
		// matching LoadBackup, LoadBackupInt or LoadBackupFloat.
		PlayerPrefs.SetInt(filetag, value);
		PlayerPrefs.Save();
	}
	public static void SaveBackup(string tag, float value)
	{
		SaveBackup(defaultFilename, tag, value);
	}
	public static void SaveBackup(string filename, string tag, float value)
	{
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		PlayerPrefs.SetFloat(filetag, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// バックアップ削除
	/// </summary>
	public static void RemoveBackup(string tag)
	{
		RemoveBackup(defaultFilename, tag);
	}
	public static void RemoveBackup(string filename, string tag)
	{
		if (ExistsBackup(filename, tag) == false)
		{
			return;
		}

		string filetag = string.Format("{0}?tag={1}", filename, tag);
		PlayerPrefs.DeleteKey(filetag);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// バックアップ存在確認
	/// </summary>
	public static bool ExistsBackup(string tag)
	{
		return ExistsBackup(defaultFilename, tag);
	}
	public static bool ExistsBackup(string filename, string tag)
	{
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		return PlayerPrefs.HasKey(filetag);
	}

	/// <summary>
	/// バックアップロード or 無ければデフォルト
	/// </summary>
	public static string LoadBackupOrDefault(string tag, string defaultValue)
	{
		if (ExistsBackup(tag))
		{
			return LoadBackup(tag);
		}

		return defaultValue;
	}

	/// <summary>
	/// バックアップロード
	/// </summary>
	public static string LoadBackup(string tag)
	{
		return LoadBackup(defaultFilename, tag);
	}
	public static string LoadBackup(string filename, string tag)
	{
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		// With no such key, PlayerPrefs.GetString returns its own default value. Among the backup
		// reads, only LoadBackupOrDefault lets the caller choose the fallback.
		return PlayerPrefs.GetString(filetag);
	}
	public static int LoadBackupInt(string tag)
	{
		return LoadBackupInt(defaultFilename, tag);
	}
	public static int LoadBackupInt(string filename, string tag)
	{
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		return PlayerPrefs.GetInt(filetag);
	}
	public static float LoadBackupFloat(string tag)
	{
		return LoadBackupFloat(defaultFilename, tag);
	}
	public static float LoadBackupFloat(string filename, string tag)
	{
		string filetag = string.Format("{0}?tag={1}", filename, tag);
		return PlayerPrefs.GetFloat(filetag);
	}
}
