/*
 * Selection UI results: positive values mean a pick or the user closing the UI, and negative
 * values are errors.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
	public enum SelectUIStatus {
		SavedGameSelected = 1,
		UserClosedUI = 2,
		InternalError = -1,
		TimeoutError = -2,
		AuthenticationError = -3,
		BadInputError = -4,
	}
}
