/*
 * Declares a player-stats load result, which is a Result with a stats getter, and an interface
 * that loads player stats through an API client.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Common.Images;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats_LoadPlayerStatsResult : Result
    {

        PlayerStats getPlayerStats();
    }

    public interface Stats
    {

        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}
