/*
 * Callback signature for a saved-game conflict, passing a resolver plus both conflicting metadata
 * and data arrays.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
	public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);
}
