using UnityEngine;

/// <summary>
/// 兄弟内の描画順を変える (大きい値は最後=最前面)
/// </summary>
public class AnimateHierarchyOrder : MonoBehaviour
{
	public void UpdateOrder(int order)
	{
		transform.SetSiblingIndex(order);
	}
}
