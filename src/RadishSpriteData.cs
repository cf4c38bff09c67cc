/*
 * Asset that pairs a radish type with its stage sprites and the suffix used for its root animation
 * names.
 */
using UnityEngine;

[CreateAssetMenu]
public class RadishSpriteData : ScriptableObject
{
	public int typenameId;
	public RadishType radishType;
	public Sprite stageRadishRoot;
	public Sprite stageRadishBody;
	public Sprite stageRadishHead;
	public Sprite stageRadishLeaf;
	public string fibrousRootAnimationNameSuffix;
}
