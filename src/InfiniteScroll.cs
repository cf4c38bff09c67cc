using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージセレクトの横スクロール。ステージ数分のノードを並べる
/// </summary>
public class InfiniteScroll : MonoBehaviour
{
	public GameObject itemPrototype;
	public RectTransform content;
	public float itemWidth = 150;

	private readonly List<GameObject> items = new List<GameObject>();

	/// <summary>
	/// Makes one item per stage, itemWidth apart, and tells each its index through UpdateItem.
	/// </summary>
	void Awake()
	{
		int count = GameDataManager.GameData.StageCount;
		for (int index = 0; index < count; index++)
		{
			GameObject item = Instantiate(itemPrototype);
			item.transform.SetParent(content, false);
			item.transform.localPosition = item.transform.localPosition.SetX(index * itemWidth);
			item.name = itemPrototype.name + (index + 1);
			item.SetActive(true);
			item.SendMessage("UpdateItem", index);
			items.Add(item);
		}

		content.sizeDelta = content.sizeDelta.SetX(count * itemWidth);
	}

	public GameObject GetItem(int index)
	{
		return items[index];
	}
}
