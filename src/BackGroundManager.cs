/*
 * Chooses the stage background at startup from the stage number in GameManager's stage data. It
 * loads the matching sky and mountain sprites from Resources and turns the time and stage-number
 * texts white for night.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージ背景マネージャ
/// </summary>
public class BackGroundManager : MonoBehaviour
{
	[Serializable]
	public class BackgroundConditionsDictionary : AdvancedInspector.UDictionary<int, TimesOfDay> { }
	public BackgroundConditionsDictionary backgroundConditions = new BackgroundConditionsDictionary();

	public SpriteRenderer sky;
	public SpriteRenderer mountain;

	public Text timeRecordText;
	public Text stageNunberingText;

	void Start()
	{
		int stageNumbering = GameManager.Instance.StageData.StageNumbering;

		TimesOfDay timesOfDay = TimesOfDay.DayTime;// 適応できる条件がなかったらDayTime

		int minCondition = 0;
		foreach (var kv in backgroundConditions) {
			int stageNumberingCondition = kv.Key;
			TimesOfDay t = kv.Value;

			// Keeps the value of the largest key not above the stage number, whatever order the
			// dictionary yields them in; e.g. keys 1 and 10 with stage 7 pick key 1's value, and
			// negative keys never match.
			if (minCondition <= stageNumberingCondition && stageNumberingCondition <= stageNumbering) {
				minCondition = stageNumberingCondition;
				timesOfDay = t;
			}
		}

		string spritePath = "StageBackground/" + timesOfDay;

		var skySprite = Resources.Load<Sprite>(spritePath + "/Sky");
		sky.sprite = skySprite;
		sky.transform.FindAllChildComponent<SpriteRenderer>(sr => sr.sprite = skySprite);

		var mountainSprite = Resources.Load<Sprite>(spritePath + "/Mountain");
		mountain.sprite = mountainSprite;
		mountain.transform.FindAllChildComponent<SpriteRenderer>(sr => sr.sprite = mountainSprite);

		if (timesOfDay == TimesOfDay.Night) {
			timeRecordText.color = Color.white;
			stageNunberingText.color = Color.white;
		}
	}
}
