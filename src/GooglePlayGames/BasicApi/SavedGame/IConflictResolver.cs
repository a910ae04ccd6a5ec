/*
 * Contract through which a conflict handler picks the metadata version to keep.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
	public interface IConflictResolver {
		void ChooseMetadata(ISavedGameMetadata chosenMetadata);
	}
}
