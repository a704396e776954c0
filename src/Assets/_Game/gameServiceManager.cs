/*
 * Passes scores, the leaderboard request, and a picture with a score caption on to Leaderboard and
 * ShareSheet under one leaderboard id. Awake makes each new instance the shared one, replacing any
 * earlier one.
 */
using UnityEngine;

// the leaderboard and the share sheet
public class gameServiceManager : MonoBehaviour
{
    public static gameServiceManager instance;
    public string leaderboardId = "highscore";

    void Awake()
    {
        instance = this;
    }

    public void reportScore(int score)
    {
        Leaderboard.Report(leaderboardId, score);
    }

    public void ShowLeaderboard()
    {
        Leaderboard.Show(leaderboardId);
    }

    public void share(Texture2D picture, int score)
    {
        ShareSheet.Share(picture, "My score: " + score);
    }
}
