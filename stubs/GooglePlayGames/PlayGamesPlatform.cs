// Stand-in for the Google Play Games plugin: the pieces that src/GooglePlayGames and MassPack name.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		// no Play Games service here: the engine's default Social platform (never signed in) stays active
		public static void Activate() { }
	}
}

namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }

	public class TurnBasedMatch { }
}
