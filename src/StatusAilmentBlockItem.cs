using UnityEngine;

/// <summary>
/// アイテム防止
/// </summary>
public class StatusAilmentBlockItem : StatusAilmentBlock
{
}
