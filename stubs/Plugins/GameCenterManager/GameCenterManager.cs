// Stand-in of GameCenterManager: leaderboards and achievements; takes the calls, sends nothing (never signed in).
using System.Collections.Generic;

public class GameCenterManager
{
    static GameCenterManager sInstance;

    public readonly Dictionary<string, double> mProgress = new Dictionary<string, double>();
    public readonly Dictionary<string, long> mScores = new Dictionary<string, long>();

    public static GameCenterManager GetInstance()
    {
        if (sInstance == null) sInstance = new GameCenterManager();
        return sInstance;
    }

    public void Start() { }
    public void ReportProgress(string _id, double _percent) { mProgress[_id] = _percent; }
    public void ReportScore(string _board, long _score) { mScores[_board] = _score; }
    public void ShowLeaderboard() { }
    public void ShowAchievements() { }
}
