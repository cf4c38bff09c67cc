/*
 * Blends the sky material's _TexLerp between three backgrounds (values 0, 1 and 2) as the stage
 * list scrolls horizontally. Awake turns stage positions 39.5 and 79.5 into normalized scroll
 * thresholds. Start snaps quickly to the band of the current position, and Update starts a
 * half-second Lerp whenever the position crosses a threshold. Lerp writes its progress into the
 * shared lerp field, and Update reads that field to tell which band is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundChanger : MonoBehaviour 
{
	public ScrollRect scrollRect;
	Material skyMaterial;
	float threshold40;
	float threshold80;
	float lerp;
	int material_TexLerp;

	void Awake()
	{
		skyMaterial = transform.GetChild(0).GetComponent<Image>().material;
		material_TexLerp = Shader.PropertyToID("_TexLerp");
		float max = GameDataManager.GameData.StageCount - 1;
		// With 101 stages max is 100, so threshold40 is 0.395, the scroll position halfway between
		// stage indices 39 and 40.
		threshold40 = 39.5f / max;
		threshold80 = 79.5f / max;
	}

	void Start()
	{
		var position = scrollRect.horizontalNormalizedPosition;
		if (position < threshold40)
			lerp = 0f;
		else if (position < threshold80)
			lerp = 1f;
		else
			lerp = 2f;

		// Animates only when the material's stored value is more than 0.1 away from the target
		// band.
		if (Mathf.Abs(lerp - skyMaterial.GetFloat(material_TexLerp)) > 0.1f)
			StartCoroutine(Lerp(skyMaterial, lerp, 0.01f));	// 読み込み時にそこそこの面数の時にエフェクト入れると見づらいのでちょっと早目に
	}

	void Update()
	{
		var position = scrollRect.horizontalNormalizedPosition;
		if (lerp <= 0f && threshold40 <= position && position <= threshold80)
		{
			lerp = 0f;
			StartCoroutine(Lerp(skyMaterial, 1f, 0.5f));
		}
		else if (lerp >= 1f &&  threshold40 > position)
		{
			lerp = 1f;
			StartCoroutine(Lerp(skyMaterial, 0f, 0.5f));
		}
		else if (lerp <= 1f && threshold80 <= position)
		{
			lerp = 1f;
			StartCoroutine(Lerp(skyMaterial, 2f, 0.5f));
		}
		else if (lerp >= 2f && threshold80 > position)
		{
			lerp = 2f;
			StartCoroutine(Lerp(skyMaterial, 1f, 0.5f));
		}
	}
	
	#region

	IEnumerator Lerp(Material m, float to, float duration)
	{
		var from = m.GetFloat(material_TexLerp);
		for (float t = 0; t < 1f;)
		{
			t += Time.smoothDeltaTime / duration;
			lerp = Mathf.Lerp(from, to, t);
			m.SetFloat(material_TexLerp, lerp);
			yield return null;
		}
	}

	#endregion
}
