/*
 * Internal client contract to load or update slot state, reporting through a listener.
 */
namespace GooglePlayGames.Native {
    internal interface AppStateClient {
        void LoadState(int slot, BasicApi.OnStateLoadedListener listener);

        void UpdateState(int slot, byte[] data, BasicApi.OnStateLoadedListener listener);
    }
}
