/*
 * Builds the scene content the game expects to load from resources and drives a fresh launch.
 * Prefab loads a path as a GameObject, Child hangs a named node under a parent, and CommonPrefabs
 * puts startup stamps on the shared prefabs. StartGame fills those prefabs, creates the launch
 * scene, records stage switch events through a global listener and steps the world before
 * returning the recorded stage names.
 */
using System.Collections.Generic;
using UnityEngine;

//测试数据：引擎资源里本应有的预制体内容由测试自己搭出来
public class GameWorld : TestWorld
{
    static int sPrefabCount;

    //资源路径上的预制体(引擎资源的空白模板)
    public static GameObject Prefab(string _path)
    {
        return Resources.Load(_path) as GameObject;
    }

    //预制体下的子节点
    public static GameObject Child(GameObject _parent, string _name)
    {
        // An active parent gets a plain new object, while an inactive one, such as a prefab, gets
        // a resource prefab whose path includes the call counter, so the first call for Group
        // loads Test/Group1.
        GameObject child = _parent.activeInHierarchy ? new GameObject(_name) : Prefab("Test/" + _name + (++sPrefabCount));
        child.name = _name;
        child.transform.SetParent(_parent.transform, false);
        return child;
    }

    //启动时StageLogo读取的公用预制体
    public static void CommonPrefabs()
    {
        GameObject smoke = Prefab("Test/BlackSmoke");
        Child(smoke, "MoveRoot");
        Child(smoke, "UI_LoadIcon");
        mCommonStuffStamp stuff = Prefab(ResNameTable.Stuff_Prefab_CommonStuff).AddComponent<mCommonStuffStamp>();
        stuff.mBlackSmokeTransition = smoke;
        stuff.mFlyItem = Prefab("Test/FlyItem");
        Prefab(ResNameTable.Effect_Prefab_EftCommon).AddComponent<EffectMapStamp>().mEffect = new EffectStamp[0];
        Prefab(ResNameTable.Matrial_Prefab_MaterialMap).AddComponent<MatrialMapStamp>();
    }

    public static MHGlobalData Global
    {
        get { return ToolInterface.GetGlobleMoudleHandler<MHGlobalData>(); }
    }

    class SwitchListener
    {
        public List<string> mStages = new List<string>();

        [EventMethod(typeof(Event_Stage_Switch))]
        void OnSwitch(Event_Stage_Switch _event)
        {
            mStages.Add(_event.mNextStage);
        }
    }

    //从启动场景开始，经Logo阶段走到Start阶段；返回切换过的阶段
    public static List<string> StartGame()
    {
        // Runs before LaunchScene.Create because the startup stage reads these prefabs.
        CommonPrefabs();
        LaunchScene.Create();
        SwitchListener listener = new SwitchListener();
        // The listener is registered before any stepping so both the Logo and Start switches are
        // captured.
        EventInterface.RegistEventListenerGlobal(listener);
        Step(60 * 7);
        return listener.mStages;
    }
}
