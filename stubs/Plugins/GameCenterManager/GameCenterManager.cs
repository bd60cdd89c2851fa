// Stand-in of GameCenterManager: leaderboards and achievements; takes the calls, sends nothing (never signed in).
public class GameCenterManager
{
    static GameCenterManager sInstance;

    public static GameCenterManager GetInstance()
    {
        if (sInstance == null) sInstance = new GameCenterManager();
        return sInstance;
    }

    public void Start() { }
    public void ReportProgress(string _id, double _percent) { }
    public void ReportScore(string _board, long _score) { }
    public void ShowLeaderboard() { }
    public void ShowAchievements() { }
}
