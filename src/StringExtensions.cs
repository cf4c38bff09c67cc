/// <summary>
/// 文字列の拡張
/// </summary>
public static class StringExtensions
{
	/// <summary>
	/// Compares dotted versions number by number ("1.10" is above "1.9"; a missing or
	/// non-numeric part counts as 0). Gives -1, 0 or 1.
	/// </summary>
	public static int CompareVersion(string a, string b)
	{
		string[] partsA = a.Split('.');
		string[] partsB = b.Split('.');
		for (int i = 0; i < partsA.Length || i < partsB.Length; i++)
		{
			int x = 0, y = 0;
			if (i < partsA.Length) int.TryParse(partsA[i], out x);
			if (i < partsB.Length) int.TryParse(partsB[i], out y);
			if (x != y)
			{
				return x < y ? -1 : 1;
			}
		}
		return 0;
	}
}
