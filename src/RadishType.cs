/// <summary>
/// 大根の種類
/// </summary>
public enum RadishType
{
	Normal,
	Black,
	Bronze,
	Silver,
	Gold,
}
