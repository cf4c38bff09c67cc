// Stand-in for the IGAWorks Adbrix Android plugin (analytics): prints "adbrix ..." for each call.
namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static void InitPlugin()
		{
			UnityEngine.Player.Print("adbrix init");
		}

		public static class Adbrix
		{
			public static void firstTimeExperience(string name)
			{
				UnityEngine.Player.Print("adbrix firstTimeExperience " + name);
			}
		}
	}
}
