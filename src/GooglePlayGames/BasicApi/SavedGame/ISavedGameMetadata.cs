/*
 * Read-only description of a saved game: open state, filename, description, cover image URL, total
 * playtime and last modification time.
 */
using System;

namespace GooglePlayGames.BasicApi.SavedGame {
	public interface ISavedGameMetadata {
		bool IsOpen { get; }

		string Filename { get; }

		string Description { get; }

		string CoverImageURL { get; }

		TimeSpan TotalTimePlayed { get; }

		DateTime LastModifiedTimestamp { get; }
	}
}
