/*
 * Declares the internal platform contract for building a platform configuration and a token
 * client, fetching player stats and setting popup gravity through a native API client pointer. It
 * also declares a delegate that reports a double progress value for an id and returns success
 * through a callback.
 */
namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;
	using System;
	using GooglePlayGames.Native.PInvoke;
	using GooglePlayGames.Android;
	using UnityEngine.SocialPlatforms;
	using GooglePlayGames.Native;
	using Random = System.Random;

	internal interface IClientImpl
  {
		PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

		TokenClient CreateTokenClient(bool reset);

    void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<CommonStatusCodes, BasicApi.PlayerStats> callback);

    void SetGravityForPopups(System.IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity);
  }

	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
