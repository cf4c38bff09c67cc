using UnityEngine;

/// <summary>
/// Component that marks the stage block prefabs listed in StageData.
/// </summary>
public class StageBlock : MonoBehaviour
{
}
