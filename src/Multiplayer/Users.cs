using System.Collections.Generic;
using UnityEngine;

namespace Multiplayer
{
    /// <summary>
    /// The top lists from the leaderboard server, and the real player's own nickname, score and level.
    /// </summary>
    public class Users
    {
        public enum Period
        {
            DAY
        }

        public static readonly Users Instance = new Users();

        private const string NICKNAME_KEY = "NickName";

        /// <summary>
        /// The last list that ChangeTop loaded, lowest score first: index 99 is first place.
        /// </summary>
        public List<User> currentUsers = new List<User>();

        public static string NickNameRealUser
        {
            get { return PlayerPrefs.GetString(NICKNAME_KEY, "Player"); }
        }

        public static int ScoreRealUser
        {
            get { return AchievementsManager.XP; }
        }

        public static int LevelRealUser
        {
            get { return AchievementsManager.CurrentLvl + 1; }
        }

        /// <summary>
        /// The server serves the period's list best first; it is kept reversed.
        /// </summary>
        public void ChangeTop(Period period)
        {
            currentUsers = new List<User>();
            foreach (Dictionary<string, object> data in LeaderboardServer.GetTop(period.ToString().ToLowerInvariant()))
            {
                currentUsers.Insert(0, new User(data));
            }
        }

        /// <summary>
        /// The player's index in currentUsers by score: the last user whose score is not above the
        /// player's, whom the player's own row stands in for. It is kept within 2 to 97, the places
        /// the table can show with two rows on each side: a player below the list stands at the
        /// lowest, one at the top at the highest.
        /// </summary>
        public int GetCurrentPositionRealPlayer()
        {
            int score = ScoreRealUser;
            return Mathf.Clamp(currentUsers.FindLastIndex(user => user.score <= score), 2, 97);
        }
    }
}
