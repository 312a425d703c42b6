// Stand-in for the Gley game services plugin (GameServices): sign-in succeeds at once,
// achievements, scores and the platform screens only log.
using UnityEngine;
using UnityEngine.Events;

public class GameServices
{
    private static GameServices instance;
    public static GameServices Instance { get { return instance ?? (instance = new GameServices()); } }

    public void LogIn(UnityAction<bool> LoginComplete = null)
    {
        Debug.Log("GameServices: logged in");
        LoginComplete?.Invoke(true);
    }

    public void SubmitAchievement(AchievementNames achievementName) { Debug.Log("GameServices: achievement " + achievementName); }

    public void SubmitScore(long score, LeaderboardNames leaderboardName) { Debug.Log("GameServices: score " + score + " on " + leaderboardName); }

    public void ShowLeaderboadsUI() { Debug.Log("GameServices: leaderboards"); }

    public void ShowAchievementsUI() { Debug.Log("GameServices: achievements"); }
}
