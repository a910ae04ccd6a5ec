/*
 * Callback signature for a turn-based match, with a flag for auto-launching it.
 */
namespace GooglePlayGames.BasicApi.Multiplayer {
	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
