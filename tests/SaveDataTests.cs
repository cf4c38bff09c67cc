/*
 * Tests how stage progress is saved and restored across launches. The main save is encrypted and
 * stored through ES2, and a copy of it is kept in PlayerPrefs under the same key. A launch
 * recovers from a broken or missing main save, migrates old per-stage keys once, pads short stage
 * lists and adds up play time. Most tests write data in one TestGame and then open a second one on
 * the same DataPath.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static PlayTests;

/// <summary>The encrypted save with its backup, its recovery, the old format's migration, play time.</summary>
public class SaveDataTests
{
	/// <summary>
	/// The ES2 key of the main save, also used as the PlayerPrefs key of the backup.
	/// </summary>
	const string Main = "SaveData?tag=RadishGameData";
	static RadishStageData Saved(int stage) => RadishGameDataManager.RadishGameData.GetStageData(stage);

	[Fact]
	public void TheSaveIsEncryptedWithABackupWrittenOnPauseAndReadAtTheNextLaunch()
	{
		string data;
		using (var game = new TestGame())
		{
			data = game.DataPath;
			game.Run(Opening + Climb(10) + "wait 4\npause");
			// After one fall the decrypted text holds the Data2 tag, while the raw file does not
			// contain it as plain text.
			Assert.Contains("<Data2>1</Data2>", AvoEx.AesEncryptor.DecryptString(ES2.Load<string>(Main)));
			Assert.DoesNotContain("Data2", File.ReadAllText(Path.Combine(data, "SaveData")));
			Assert.Equal(ES2.Load<string>(Main), PlayerPrefs.GetString(Main));
			game.Run("resume\nclick RetryButton\nwait 2\n" + Opening + Climb(10) + "wait 4");
		}
		using (var again = new TestGame(data))
		{
			// A clean relaunch logs no DataLoad event; the next test shows it is logged when
			// recovery is needed.
			Assert.DoesNotContain("DataLoad", again.Output);
			Assert.Equal(2, Saved(1).failedCount);
			Assert.True(Saved(1).previousDeadPlace > 0f);
		}
	}

	[Fact]
	public void ABrokenMainFallsBackToTheBackupAndBothBrokenGiveNewData()
	{
		// Each row gives the main content (null deletes it), the backup content (null keeps the
		// one from the first launch) and the DataLoad state expected; a broken backup gives new
		// data with a count of 0.
		foreach (var (main, backup, state) in new[]
		{
			("broken", (string)null, "ClashedMainUsedBackup"),
			("broken", "broken", "ClashedMainBackupClashed"),
			(null, (string)null, "EmptyMainUsedBackup"),
			(null, "broken", "EmptyMainBackupClashed"),
		})
		{
			string data;
			using (var game = new TestGame())
			{
				data = game.DataPath;
				Saved(1).failedCount = 7;
			}
			if (main == null) ES2.Delete(Main);
			else ES2.Save(main, Main);
			if (backup != null)
			{
				PlayerPrefs.SetString(Main, backup);
				PlayerPrefs.Save();
			}
			using var again = new TestGame(data);
			Assert.Equal(backup == null ? 7 : 0, Saved(1).failedCount);
			Assert.Contains($"analytics DataLoad State={state}", again.Output);
		}
	}

	[Fact]
	public void OldPerStageKeysMigrateOnceWithTheNumberingKeysLast()
	{
		string data;
		using (var game = new TestGame(beforeStart: () =>
		{
			ES2.Save(12, "SaveData?tag=TotalPlayCount");
			ES2.Save((int)StageState.Cleared, "SaveData?tag=StageState_1");
			ES2.Save((int)StageState.Cleared, "SaveData?tag=StageState_2");
			// The numbering key is read after StageState_2, so stage 2 ends as Skipped even though
			// its plain key says Cleared.
			ES2.Save((int)StageState.Skipped, "SaveData?tag=StageState_Numbering2");
			ES2.Save(4, "SaveData?tag=FailedCount_3");
			ES2.Save(0.25f, "SaveData?tag=PreviousDeadPlace_3");
			ES2.Save(42.5f, "SaveData?tag=FastestTimeRecord_1");
		}))
		{
			data = game.DataPath;
			Assert.Equal(StageState.Cleared, Saved(1).stageState);
			Assert.Equal(StageState.Skipped, Saved(2).stageState);
			Assert.Equal((4, 0.25f), (Saved(3).failedCount, Saved(3).previousDeadPlace));
			Assert.Equal(42.5f, Saved(1).fastestTimeRecord);
			Assert.True(DataManager.Exists("DataMigrated"));
			game.Run("wait 4");
			// Stages 1 and 2 are done, so the first open stage is 3.
			Assert.Equal(3, GameManager.Instance.StageData.StageNumbering);
			Saved(1).stageState = StageState.NonCleared;
		}
		// A change made after migration survives the relaunch, so the old keys are not applied
		// again.
		using (new TestGame(data))
			Assert.Equal(StageState.NonCleared, Saved(1).stageState);
	}

	[Fact]
	public void ASaveOfFewerStagesIsPaddedToTheStageCount()
	{
		string data, saved;
		using (var game = new TestGame())
		{
			data = game.DataPath;
			Saved(20).stageState = StageState.Cleared;
			// Removing 80 entries from index 20 leaves 20 stages; the relaunch pads them back to
			// 100, and new entries are NonCleared.
			RadishGameDataManager.RadishGameData.stageDataList.RemoveRange(20, 80);
			saved = RadishGameDataManager.GetRadishGameDataString();
		}
		using (new TestGame(data))
		{
			Assert.Equal(100, RadishGameDataManager.RadishGameData.stageDataList.Count);
			Assert.Equal(StageState.Cleared, Saved(20).stageState);
			Assert.Equal(StageState.NonCleared, Saved(21).stageState);
			// Data of fewer stages written over the cache is padded the same.
			Assert.True(RadishGameDataManager.OverWriteRadishGameData(saved));
			Assert.Equal(StageState.NonCleared, Saved(100).stageState);
		}
	}

	[Fact]
	public void PlayTimeAddsUpAcrossLaunchesWhenSavedOnPause()
	{
		string data;
		using (var game = new TestGame())
		{
			data = game.DataPath;
			game.Run("wait 3\npause");
			// Three seconds of play are saved on pause; the relaunch adds two more, giving 5
			// within 0.05.
			Assert.Equal(3f, DataManager.Load<float>(Const.TotalPlayTimeTag), 0.05f);
		}
		using (var again = new TestGame(data))
		{
			again.Run("wait 2\npause");
			Assert.Equal(5f, DataManager.Load<float>(Const.TotalPlayTimeTag), 0.05f);
		}
	}
}
