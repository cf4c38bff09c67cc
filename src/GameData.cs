using UnityEngine;
using System.Linq;

[CreateAssetMenu]
public class GameData : ScriptableObject
{
	public StageData[] stages;

	public int StageCount => stages.Length;
	
	public int ClearedStageCount => stages.ToList().Count(stage => stage.IsCleared);

	/// <summary>
	/// Counts stages Skipped or Cleared, plus one for the next stage to show.
	/// </summary>
	public int ViewedStageCount => stages.ToList().Count(stage => stage.StageState >= StageState.Skipped) + 1;
	
	public void FindStageData(int index, System.Action<StageData> action)
	{
		if (0 <= index && index < stages.Length)
		{
			action(stages[index]);
		}
	}
	
    private void OnValidate()
    {
        // Keeps the stages sorted by asset name, because a stage's number comes from its array
        // position.
        stages = stages.OrderBy(stage => stage.name).ToArray();
    }
}
