public class LoadStageBase : StageBase
{
    protected NormalStageBase mLoadStage;

    public LoadStageBase(string _name) : base(_name) { }
    /// <summary>
    /// Stores the stage being loaded before Start runs, so Start overrides can already read it.
    /// </summary>
    public void StartLoadStage(NormalStageBase _load)
    {
        mLoadStage = _load;
        Start();
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Exit()
    {
        base.Exit();
    }
}
