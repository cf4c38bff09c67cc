/*
 * Fills the scrolling background with copies of its first child placed 640 units apart, enough to
 * span every stage at 150 units times the ScrollBackground scale, plus copies to the left of the
 * origin. With replaceFlipY, a vertically flipped copy is added alongside.
 */
using UnityEngine;

[RequireComponent(typeof(ScrollBackground))]
public class BackgroundReplicator : MonoBehaviour {

	public bool replaceFlipY;

	void Awake()
    {
        var target = GetComponent<ScrollBackground>();
        int stageCount = GameDataManager.GameData.StageCount;
        // For example, 20 stages at scale 1 give (int)(3000 / 640) + 2 = 4 + 2 = 6 tiles at x = 0
        // to 3200.
        int count = (int)(stageCount * 150f * target.scale / 640) + 2;
		var parent = transform.GetChild(0);
		for (int i = 0; i < count; i++)
		{
			Replace(parent, i * 640);
			if (replaceFlipY)
				Replace(parent, i * 640).SetLocalScaleY(-1f);	// スプライトを反転させる
		}
		Replace(parent, -1280f);
		if (replaceFlipY)
		{
			Replace(parent, -1280f).SetLocalScaleY(-1f);
			Replace(parent, -640f).SetLocalScaleY(-1f);
		}
	}
	
	private Transform Replace(Transform prefab, float positionX)
	{
		var instance = Instantiate(prefab);
		instance.SetParentKeepState(transform);
		instance.localPosition = new Vector3(positionX, 0f, 0f);
		return instance;
	}
}
