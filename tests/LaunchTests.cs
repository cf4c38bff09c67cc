/*
 * Starts the built host as a separate dotnet process, twice, on one new temporary data folder,
 * feeding it a script through standard input and checking the lines it prints. The first run must
 * reach stage 1 and write SaveData, and the second must start from that save without errors.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class LaunchTests
{
	/// <summary>The README's start command on an empty data folder, twice.</summary>
	[Fact]
	public void HostStartsOnTheFirstStageAndReadsItsSaveAtTheNextLaunch()
	{
		var data = Directory.CreateTempSubdirectory("radish").FullName;
		string Launch()
		{
			var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "host.dll"))
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
			};
			// The host takes its persistent data path from this variable, so both launches share
			// the same save.
			start.Environment["UNITY_PERSISTENT_DATA_PATH"] = data;
			using var host = Process.Start(start);
			host.StandardInput.Write("wait 3\nshow\nquit\n");
			host.StandardInput.Close();
			// Reading all output before WaitForExit keeps the host from blocking on a full output
			// pipe.
			var output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return output;
		}

		var first = Launch();
		Assert.Contains("scene load Title\n", first);
		Assert.Contains("scene load Stage\n", first);
		Assert.Contains("scene unload Title\n", first);
		Assert.Contains("sound bgm_stage\n", first);
		Assert.Contains("text StageNumberingText: Stage 1\n", first);
		Assert.Contains("text TimeRecordText: 00'00\"000\n", first);
		Assert.DoesNotContain("error:", first);
		Assert.True(File.Exists(Path.Combine(data, "SaveData")));

		var second = Launch();
		Assert.DoesNotContain("DataLoad", second);
		Assert.DoesNotContain("error:", second);
	}
}
