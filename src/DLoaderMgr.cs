/*
 * Loads section scenes additively and keeps each one's marked root object, keyed by scene name.
 * LoadSyc starts async loads for names not yet known, queues a completion callback and registers
 * Update with TimeInterface for per-frame polling. Update moves each finished scene's
 * SectionRootStamp root into a hidden container in the "Main" scene and unloads the scene. When
 * the batch empties, Update calls every queued callback once and returns to idle. Init must run
 * first, and while a batch runs LoadSyc rejects new requests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections.Generic;


public class SceneResTray
{
    public string mName;
    public AsyncOperation mAsync;
    public GameObject mRoot;
}
public class  SceneResLoaderMgr
{
		/// <summary>
		/// Keyed by scene name; an entry is added as its load starts, so HasRes is already true
		/// while the scene is still loading.
		/// </summary>
		protected Dictionary<string,SceneResTray> mResDiction;
	    /// <summary>
	    /// Trays of the running batch whose finished load has not yet been handled.
	    /// </summary>
	    protected List<SceneResTray> mLoadResList;
	   protected GameObject mSectionResRoot;
       
       protected List<System.Action> mCallBackList;
       public SceneResLoaderMgr()
       {

       }
       
       public void Init()
       {
            //ROOT挂点
            mSectionResRoot= new GameObject();
            mSectionResRoot.name = "mSectionResRoot";
            mResDiction = new Dictionary<string,SceneResTray>();
            mLoadResList = new List<SceneResTray>();
            mCallBackList = new List<System.Action>();
       }
       
       public bool HasRes(string _name)
       {
           return this.mResDiction.ContainsKey(_name);
       }
       
	   public GameObject GetResByName(string _name)
	   {
		   SceneResTray trayRes = null;
		   if(!this.mResDiction.TryGetValue(_name,out trayRes))
		   {
				Debug.LogError("没有找到段落资源:"+_name);
				return null;
		   }
		   return trayRes.mRoot;
	   }

       
       /// <summary>
       /// 0 idle, 1 batch running; LoadSyc sets 1 and Update returns it to 0.
       /// </summary>
       protected int mState = 0;//0 无状态 
       public bool LoadSyc(List<string> _SceneName, System.Action _callback)
       {
           if(mState != 0)
           {
                Debug.LogError("资源读取器状态冲突!");
                return false;
           }
            mLoadResList.Clear();
            int lean = 0;
           for (int i = 0; i < _SceneName.Count; i++)
           {
               string name = _SceneName[i];
               // Known names, including repeats earlier in the same list, are skipped, so [A, A]
               // starts one load.
               if (this.mResDiction.ContainsKey(name))
               {
               //已经是底图了，不用加载.注意：这样，底图和bg是不可被分离，只能同时区分
				//章节为底图
                   continue;
               }
               SceneResTray scene = new SceneResTray();
               scene.mName = name;
               scene.mAsync = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
               mResDiction.Add(name, scene);
               mLoadResList.Add(scene);
              lean++;
           }
           // With nothing new to load it returns false without queuing or calling the callback.
           if (lean >0) 
            { 
               mState = 1;
               bool same = false;
               for (int i = 0; i < mCallBackList.Count; i++)
                {
                    // Delegate equality compares target and method, so passing the same method
                    // again queues it only once.
                    if (mCallBackList[i] == _callback)
                    {
                        same = true;
                        break;
                    }
                }
               if (!same)
                    mCallBackList.Add(_callback);
                
                   //轨迹刷新
                TimeInterface.AddFrameStatic(new TimeCallBack(Update));
                return true;
           }
           return false;
       }
	   public void Update(TimeTick _tt)
	   {
	      if(mState == 1) 
          {
              
              for(int i = 0;i<mLoadResList.Count;i++)
              {
                   SceneResTray scene = mLoadResList[i];
                   if(scene.mAsync.isDone)
                   {
                        // RemoveAt with i-- keeps the loop on the tray shifted into this slot.
                        mLoadResList.RemoveAt(i);
                        i--;
                      
                       Scene mainScene = SceneManager.GetSceneByName("Main");
                       Scene targetSceneTray = SceneManager.GetSceneByName(scene.mName);
                       GameObject [] root = targetSceneTray.GetRootGameObjects( );
                       for(int j = 0;j<root.Length;j++)
                       {
                           GameObject _obj = root[j];
							   // Only the first root with SectionRootStamp is kept; if none has
							   // one, mRoot stays null.
							   SectionRootStamp sdd = _obj.GetComponent<SectionRootStamp>();
							   if(sdd!=null)
							   {
									// The root is moved into Main before its scene is unloaded,
									// then hidden and parented under the container.
									SceneManager.MoveGameObjectToScene(_obj,mainScene);
								   scene.mRoot = _obj;
								   scene.mRoot.SetActive(false);
								   scene.mRoot.transform.parent = mSectionResRoot.transform;
								   SceneManager.UnloadScene(scene.mName);				   
								   break;
							   }
                       }
                   }
              }
              // Callbacks run in the tick that handles the last finished load, and the list is
              // then cleared.
              if(mLoadResList.Count<=0)
              {
                  for(int i = 0;i<mCallBackList.Count;i++)
                  {
                      mCallBackList[i]();
                  }
                  mCallBackList.Clear();
                  mState = 0;
                  _tt.mEnd = true;
              }
          }else
          {
              _tt.mEnd = true;
          }
	   }
}
