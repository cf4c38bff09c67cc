/// <summary>
/// トゥイーンのイージング
/// </summary>
public enum EasingType
{
	Linear,
	Smooth,
}
