/*
 * Internal contract to load or update the byte data of a numbered slot, reporting through a
 * state-loaded listener.
 */
namespace GooglePlayGames.Native {
	internal interface AppStateClient {
		void LoadState(int slot, GooglePlayGames.BasicApi.OnStateLoadedListener listener);

		void UpdateState(int slot, byte[] data, GooglePlayGames.BasicApi.OnStateLoadedListener listener);
	}
}
