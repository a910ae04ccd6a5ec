// Stand-in for the Google Play Games plugin: declarations only of the types the game's own
// GooglePlayGames files name; nothing here calls a member of them.
namespace GooglePlayGames.BasicApi {
	public enum ResponseStatus { }

	public interface OnStateLoadedListener { }
}

namespace GooglePlayGames.BasicApi.Multiplayer {
	public class TurnBasedMatch { }

	public class Invitation { }
}

namespace GooglePlayGames.BasicApi.Nearby {
	public class EndpointDetails { }
}

namespace GooglePlayGames.BasicApi.Events {
	public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.SavedGame {
	public struct SavedGameMetadataUpdate { }
}
