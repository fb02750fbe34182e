/*
 * Enumerations shared by the play-games API: data source choice, popup gravity, and leaderboard
 * collection, start position and time span.
 */
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly,
	}

	/// <summary>
	/// These values match the android.view.Gravity constants.
	/// </summary>
	public enum Gravity
	{
		TOP = 48,
		BOTTOM = 80,
		LEFT = 3,
		RIGHT = 5,
		CENTER_HORIZONTAL = 1,
	}


	public enum LeaderboardCollection
	{
		Public = 1,
		Social = 2,
	}

	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered = 2,
	}

	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly = 2,
		AllTime = 3,
	}


}
