/*
 * Whether a saved-game read may use the cache or only the network.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
    public enum DataSource {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }
}
