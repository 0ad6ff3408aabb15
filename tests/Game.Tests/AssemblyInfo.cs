using Xunit;

// The engine stand-in holds one scene and one clock for the process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSaves
{
	// No test writes to the game's own save folder: until a test picks its own, saves go here.
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Init()
	{
		UnityEngine.Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory("game-tests").FullName;
	}
}
