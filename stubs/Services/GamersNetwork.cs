// Stand-in for the gamers network service (TordeRel.GamersNetwork: achievements and leaderboards
// of the platform's game service, see README): there is no such service here, so each report is
// only logged, `GamersNetwork: achievement ID PERCENT` or `GamersNetwork: score ID SCORE`.
using UnityEngine;

namespace TordeRel.GamersNetwork
{
    public static class GamersNetwork
    {
        public static void ReportAchievement(string id, float percent)
        {
            Debug.Log("GamersNetwork: achievement " + id + " " + percent);
        }

        public static void ReportLeaderboardScore(string id, long score)
        {
            Debug.Log("GamersNetwork: score " + id + " " + score);
        }
    }
}
