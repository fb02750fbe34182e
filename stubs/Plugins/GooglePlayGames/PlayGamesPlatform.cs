// Stand-in for the Play Games plug-in and its server: a local player who signs in on a later frame, and
// leaderboards kept in a file under Application.persistentDataPath, as the server would keep them. ReportScore
// keeps the player's best per board; LoadScores answers the player's score and rank (no score when the board
// has none of the player's); ShowLeaderboardUI records the board shown for the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>The id of this device's player on the boards.</summary>
        public const string LocalPlayerId = "local";

        private static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance { get { return instance; } }

        private readonly LocalUser user = new LocalUser();

        /// <summary>Host side: the board whose UI was last shown.</summary>
        public string ShownLeaderboard { get; private set; }

        public ILocalUser localUser { get { return user; } }

        /// <summary>Board id to player id to score, as kept in the file.</summary>
        public static string BoardsFile { get { return Path.Combine(Application.persistentDataPath, "leaderboards.json"); } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance;
            return instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                callback(false);
                return;
            }
            var boards = LoadBoards();
            if (!boards.TryGetValue(board, out var scores)) boards[board] = scores = new Dictionary<string, long>();
            if (!scores.TryGetValue(LocalPlayerId, out var best) || score > best) scores[LocalPlayerId] = score;
            File.WriteAllText(BoardsFile, JsonConvert.SerializeObject(boards, Formatting.Indented));
            callback(true);
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            var data = new LeaderboardScoreData();
            if (LoadBoards().TryGetValue(leaderboardId, out var scores) && scores.TryGetValue(LocalPlayerId, out var mine))
            {
                data.PlayerScore = new Score { value = mine, rank = 1 + scores.Values.Count(s => s > mine) };
            }
            callback(data);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            ShownLeaderboard = leaderboardId;
        }

        private static Dictionary<string, Dictionary<string, long>> LoadBoards()
        {
            return File.Exists(BoardsFile)
                ? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, long>>>(File.ReadAllText(BoardsFile))
                : new Dictionary<string, Dictionary<string, long>>();
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool, string> callback)
            {
                Host.Later(() =>
                {
                    authenticated = true;
                    callback(true, null);
                });
            }
        }

        private sealed class Score : IScore
        {
            public long value { get; set; }
            public int rank { get; set; }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public class LeaderboardScoreData
    {
        public IScore PlayerScore { get; internal set; }
    }
}
