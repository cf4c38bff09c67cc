/// <summary>
/// セーブデータ読込の結果 (解析送信用、名前で送る)
/// </summary>
public enum DataLoadState
{
	ClashedMainUsedBackup,
	ClashedMainBackupClashed,
	EmptyMainUsedBackup,
	EmptyMainBackupClashed,
}
