/*
 * Turns a level's pre-selected settings into a per-loop list of LevelLogicData sections and drives
 * the loading each section needs. Outside guide mode, Initialize resets the counters, converts
 * qualifying missions into MissionMapTray markers, asks MapFactory for the loop's sections, steps
 * onto the first one and starts loading its section scenes; guide mode only registers the guide
 * map prefab in the cache. RollToNextSection then walks the list, and CreateNextLoop regenerates
 * it. Section scenes come through the global scene loader and prefabs through the resource cache;
 * in load mode 2 both must report before the waiting callbacks run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class LevelDataMgr
{
        protected MHGlobalRes mGlobalRes;
        protected MHGlobalData mGlobaldata;
        public LevelPreData mLevelPreData;
        /// <summary>
        /// Callbacks waiting for the resource cache request; ResLoadBack invokes them outside mode
        /// 2.
        /// </summary>
        protected List<ResCallBackEvent> mResBackList = new List<ResCallBackEvent>();
        /// <summary>
        /// Callbacks waiting for section scenes; invoked with mResCache when the scene batch
        /// completes, or in mode 2 when both loads have.
        /// </summary>
        protected List<ResCallBackEvent> mResSceneList = new List<ResCallBackEvent>();
        
        /// <summary>
        /// Loop counter: Reset sets it to 1 and CreateNextLoop adds one; it feeds level time and
        /// map generation.
        /// </summary>
        public int mLoop = 0;
        /// <summary>
        /// Extra difficulty raised by RollToNextLevelCountData on top of the player's selection.
        /// </summary>
        public int mRiseDifficult = 0;
        public float mLevelTime = 0;
        
        protected List<LevelLogicData> mLevelDataList;
        protected List<string> mLevelResNameList;
        /// <summary>
        /// Index into mLevelDataList; -1 means no section has been entered yet, since
        /// RollToNextSection increments before reading.
        /// </summary>
        protected int mRunIndex = 0;//索引
        public List<MissionMapTray> mMissionMapList;
        private LevelLogicData mRunCreateData;//数据
        /// <summary>
        /// Selected plus raised difficulty, capped at 10 with no lower bound: 7 + 5 gives 10, while
        /// 3 + 2 gives 5.
        /// </summary>
        public int runDifficult
        {
            get
            {
                if ((mRiseDifficult + mLevelPreData.mSeletDifficult) > 10)
                {
                    return 10;
                }else
                {
                    return (mRiseDifficult + mLevelPreData.mSeletDifficult);
                }
            }
        }
        
        public LevelLogicData RunCreateData
        {
            get { return mRunCreateData; }
        }
        
        /// <summary>
        /// Map prefab name picked by the current section's scene index; also its key in the
        /// resource cache.
        /// </summary>
        protected string mCurrentResName;//当前资源名称
        protected LoadResCache mResCache;//加载的资源
        protected SectionResStamp mMapRes;
        
        public GameObject GetSkull()
        {
            if (mResCache == null)
                mResCache = ToolInterface.GetCurretResCahce( );
            // Needs a current section; a new copy of the scene's skull prefab is instantiated on
            // every call.
            GameObject srcObj = mGlobalRes.GetSkull(this.mRunCreateData.mSceneIndex );
            GameObject obj = GameObject.Instantiate(srcObj) as GameObject;
            return obj;
        }
        /// <summary>
        /// Becomes true once the first section batch finishes, or immediately when
        /// LoadFirstLevelRes starts no batch.
        /// </summary>
        public bool mIsFirstSectionResLoad = false;
        /// <summary>
        /// 1 after LoadRunLevelRes (scenes only), 2 after LoadRunLevelAndAllRes (scenes plus
        /// cache); it decides how the two completion handlers behave.
        /// </summary>
        public int mLoadMode = 0;
        /// <summary>
        /// Count of completions seen in mode 2; CombineLoadBack fires at 2 and resets it.
        /// </summary>
        public int mLoadState = 0;
        public bool LoadRunLevelRes(ResCallBackEvent _request)
        {
            // CheckSectionSameName removes entries in place, so without the copy it would edit the
            // section's own name list.
            List<string> LoadName = this.mRunCreateData.mLevelResName;
            //注意：load的性质理解成拷贝，对数据需要做copy
            List<string> _LoadName = new List<string>();
            for(int i = 0;i<LoadName.Count;i++)
            {
                _LoadName.Add(LoadName[i]);
            }
            
            // Boss sections load the whole boss list for their scene instead of the section's own
            // names.
            if (mRunCreateData.mLevelSectionType == eLevelSectionType.BossMode )
            {
                _LoadName =  GetSceneResName(eLevelSectionType.BossMode ,mRunCreateData.mSceneIndex ,this.mRunCreateData);
            }
            CheckSectionSameName( _LoadName);
            // When every name is already known to the scene loader, false is returned before the
            // callback is queued, so _request is not called.
            if(_LoadName.Count<=0)
                return false;
            LoadSectionByScene(_LoadName, _request);
            this.mLoadMode = 1;
            mLoadState = 0;
            return true;
        }
         /// <summary>
         /// Like LoadRunLevelRes, but also requests the current map prefab through the resource
         /// cache. The same _request goes into both callback lists; once both channels report in
         /// mode 2, only the scene list is invoked, so it runs once.
         /// </summary>
         public bool LoadRunLevelAndAllRes(ResCallBackEvent _request)
        {
            List<string> _LoadName = new List<string>();

            if(mRunCreateData.mLevelSectionType == eLevelSectionType.BossMode)
            {
                _LoadName =  GetSceneResName(eLevelSectionType.BossMode ,mRunCreateData.mSceneIndex ,this.mRunCreateData);
            }else{
                for(int i = 0;i<mRunCreateData.mLevelResName.Count;i++)
                {
                    _LoadName.Add(mRunCreateData.mLevelResName[i]);
                }
            }
            
            List <string> local = new List<string>();
            local.Add(this.GetCurrectResName( ));
            //全部资源
            LoadResByPath(local, _request);
            //段落
            CheckSectionSameName(_LoadName);
              // The cache request above has already been sent when this returns false.
              if(_LoadName.Count<=0)
                    return false;
              
            LoadSectionByScene(_LoadName, _request);
            this.mLoadMode = 2;
            mLoadState = 0;
            return true;
        }

        /// <summary>
        /// Removes, in place, names the scene loader already holds or is loading; i-- rechecks the
        /// shifted slot, so [A, B, A] with A known becomes [B].
        /// </summary>
        protected void CheckSectionSameName(List<string> _LoadName)
        {
            for (int i = 0; i < _LoadName.Count; i++)
            {
                    bool same = mGlobalRes.mSceneMgr.HasRes(_LoadName[i]);
                    if(same)
                    {
                        _LoadName.RemoveAt(i);
                        i--;
                    }
            }
        }

        /// <summary>
        /// Called once by each channel in mode 2. The first call only counts; the second invokes
        /// the scene callbacks with mResCache, empties both lists and resets the count.
        /// </summary>
        protected void CombineLoadBack()
        {
            mLoadState ++ ;
            if(mLoadState>=2)
            {
                   for(int i = 0;i<mResSceneList.Count;i++)
                    {
                            mResSceneList[i].Invoke(mResCache);
                    }
                    mResSceneList.Clear();
                    mResBackList.Clear();
                    mLoadState = 0;
            }
        }

        /// <summary>
        /// Passed to the scene loader, which calls it once when a batch ends; outside mode 2 the
        /// scene callbacks run directly.
        /// </summary>
        protected void LoadCompelete()
        {
            if(this.mLoadMode == 2)
            {
                CombineLoadBack();
            }else
            {
                  for(int i = 0;i<mResSceneList.Count;i++)
                    {
                            mResSceneList[i].Invoke(mResCache);
                    }
                    mResSceneList.Clear();
            }
        }
        
        /// <summary>
        /// Used only as the first batch's callback; its cache argument is ignored.
        /// </summary>
        protected void FirstLoadRes(LoadResCache _resChache)
        {
            mIsFirstSectionResLoad = true;
        }
        
        /// <summary>
        /// The callback is queued even when the loader starts nothing, either because all names are
        /// known or because a batch is already running; it then waits for the next batch that
        /// completes.
        /// </summary>
        public bool LoadSectionByScene(List<string> _Sections, ResCallBackEvent _resCall)
        {
            //轨迹回调
            if (_resCall != null)
                mResSceneList.Add(_resCall);
            // LoadCompelete is queued in the loader only once per batch, since equal delegates are
            // not added twice.
            return  mGlobalRes.mSceneMgr.LoadSyc(_Sections, LoadCompelete);
            
        }
        
        public void LoadResByPath(List<string> _paths, ResCallBackEvent _resCall)
        {
            if (mResCache == null)
                mResCache = ToolInterface.GetCurretResCahce();
            for (int i = 0; i < _paths.Count; i++)
            {
                // Each path is registered under itself as key, and the cache's whole table is sent
                // in one request.
                mResCache.AddLocal(_paths[i], _paths[i]);
            }
            if (_resCall != null)
                mResBackList.Add(_resCall);
            Interface.Call(new IT_Resource_RequestLocal()
                {
                    mResTable = mResCache.mResTable, 
                    mCallBack = ResLoadBack 
                });
        }

        /// <summary>
        /// Stores the finished request and rebuilds the cache lookup before any callback reads from
        /// mResCache.
        /// </summary>
        protected void ResLoadBack(ResourceLocalRequest _request)
        {
            mResCache.mResRequest = _request;
            mResCache.InitDictionary();
            
            if(this.mLoadMode == 2)
            {
                    CombineLoadBack();
            }else
            {
                    for (int i = 0; i < mResBackList.Count; i++)
                    {
                        mResBackList[i].Invoke(mResCache);
                    }
                    mResBackList.Clear();
            }
        }
        
        public int GetCurrectLevel()
        {
            return mRunCreateData.mSceneIndex;
        }

        public string GetCurrectResName()
        {
            return mCurrentResName;
        }

        /// <summary>
        /// Re-read from the cache on each call: guide mode always uses the guide section prefab,
        /// otherwise the prefab named mCurrentResName.
        /// </summary>
        public SectionResStamp GetCurrentResStamp()
        {
            if (mResCache == null)
                mResCache = ToolInterface.GetCurretResCahce( );
                
            if(mGlobaldata.mLevelPreData.mGuideMode == eGuideType.Single)
            {
                //引导模式使用独立的地图资源
                mMapRes = mResCache.GetScript<SectionResStamp>(ResNameTable.Map_Prefab_Section_Guide);
            }else{
                 mMapRes = mResCache.GetScript<SectionResStamp>(mCurrentResName); 
            }
            return mMapRes;
        }
        //commonsection 获取
        public SectionRootStamp GetCommonSection()
        {
                      //公共段落
                GameObject commonObj = mGlobalRes.GetCommonObj(eCommonObjs.CommonSection);
                SectionRootStamp commonSection = commonObj.GetComponent<SectionRootStamp>( ); 
                return commonSection;
        }   
        public void Reset()
        {
            mLoop = 1;
            mRiseDifficult = 0;
        }

        /// <summary>
        /// Returns 0 on entering the first section, 1 on later ones, and 2 once the list is used
        /// up, leaving the current data unchanged. With 3 sections and the index at -1, successive
        /// calls return 0, 1, 1, 2.
        /// </summary>
        public int RollToNextSection()
        {
            int isBegin = 1;
            mRunIndex++;
            if (mRunIndex <= 0)
            {
                //第一段走逻辑
                isBegin = 0;
                mRunIndex = 0;
            }else if (mRunIndex >= mLevelDataList.Count)
            {
                //走过头了，序列不够
                return 2;
            }

            mRunCreateData = mLevelDataList[mRunIndex];
            //章节名字由数据负责，根据章节数据生成段落数目
            mCurrentResName = mLevelResNameList[mRunCreateData.mSceneIndex-1];//当前段落名（debug需要）
            
            // Level time depends on the selected difficulty and the loop, not on the raised
            // difficulty.
            mLevelTime =   CountDatabase.Get_Level_LevelTime(mLevelPreData.mSeletDifficult , mLoop);
            // Appends section scene names to the entered data; boss sections are left to
            // GetSceneResName at load time.
            FillResNameToLevelLogicData(mRunCreateData);    
            return isBegin;
        }
        /// <summary>
        /// Level time times a speed: special sections use the sprite speed, while free and any
        /// other type use the normal speed.
        /// </summary>
        public float GetDistanceByLevelTime()
        {
                float dist = mLevelTime * SpeedData.GetNormalSpeed(1, 1);
                if(mRunCreateData.mLevelSectionType == eLevelSectionType.FreeMode)
                {
                        dist = mLevelTime * SpeedData.GetNormalSpeed(1, 1);
                }else if(mRunCreateData.mLevelSectionType == eLevelSectionType.SpecialMode)
                {
                        dist = mLevelTime * SpeedData.GetSpriteSpeed(2, 1);
                }
                return dist;
        }
        //随着段落变化，增加非选择难度
       
        public void RollToNextLevelCountData()
        {
            // Affects map generation only when CreateLevelData next runs, through runDifficult.
            this.mRiseDifficult ++;
        }

        /// <summary>
        /// Guide mode is decided from the global data's pre-data, not from _preData.
        /// </summary>
        public void Initialize(LevelPreData _preData)
        {
            mLevelPreData = _preData;
            mMissionMapList = new List<MissionMapTray>( );
                    
            mGlobalRes =  ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();
            mGlobaldata =  ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
            
            if(mGlobaldata.mLevelPreData.mGuideMode != eGuideType.Single )
            {
                    //预先
                mLevelResNameList = new List<string>();
                mLevelResNameList.Add(ResNameTable.Map_Prefab_Section_Lv1);
                mLevelResNameList.Add(ResNameTable.Map_Prefab_Section_Lv2);
                mLevelResNameList.Add(ResNameTable.Map_Prefab_Section_Lv3);
                
                 // Order matters: Reset and CreateMapMission provide the loop and markers that
                 // CreateLevelData uses, and index -1 makes RollToNextSection land on section 0,
                 // which LoadFirstLevelRes then loads.
                 Reset();
                 CreateMapMission();//生成轮次事件
                 mRunIndex = -1;
                mRunCreateData = null;//重置
                 CreateLevelData();
                 RollToNextSection();
                 LoadFirstLevelRes();
                 TestLoad();
            }else{
                 mResCache = ToolInterface.GetCurretResCahce();
                 mResCache.AddLocal(ResNameTable.Map_Prefab_Section_Guide,ResNameTable.Map_Prefab_Section_Guide);
            }
        }

        public void CreateNextLoop()
        {
            this.mLoop ++;
            CreateLevelData();
            // Index -1 and null data mean the next RollToNextSection enters the new loop's first
            // section and returns 0.
            this.mRunIndex = -1;
            this.mRunCreateData = null;
            Event_Game_LoopAdd sd = new Event_Game_LoopAdd();
            sd.mNowLoop = this.mLoop;
            EventInterface.BroadCastEvent(sd);
        }
				
                /// <summary>
                /// Builds markers from the pre-selected missions. Special, boss and fly conditions
                /// always get one; other missions get one only when config value3 is above 0, which
                /// also becomes the marker's guide number (value3 2.0 gives 2).
                /// </summary>
                protected void CreateMapMission()
                {
                        // With no missions the previous list is kept, not cleared.
                        if(mLevelPreData.mMissions.Count<=0)
                                return;
                        mMissionMapList.Clear();
                        for(int i = 0;i<mLevelPreData.mMissions.Count;i++)
                        {
                                    MissionTray tray = mLevelPreData.mMissions[i];
                                    bool IsMissionMap = false;
                                    switch((eConditionConfig)tray.mCurrectCondition.id)
                                    {
                                    case eConditionConfig.ThroughSpecialLevel:
                                    case eConditionConfig.ThroughBossLevel:
                                    case eConditionConfig.FlyLevelNoHarm:
                                    case eConditionConfig.FlyLevelChallenge:
                                    case eConditionConfig.FlyLevelGainGold:
                                            IsMissionMap = true;
                                            break;
                                    }
                                    
                                    if(IsMissionMap)
                                    {
                                        MissionMapTray sd = new MissionMapTray();
                                        sd.SetUp(tray);
                                        if(tray.mConfig.value3>0)
                                        {
                                            sd.mGuideNumber = (int)tray.mConfig.value3;
                                        }
                                        mMissionMapList.Add(sd);
                                    }else if(tray.mConfig.value3>0)
                                    {
                                        MissionMapTray sd = new MissionMapTray();
                                        sd.SetUp(tray);
                                        sd.mGuideNumber = (int)tray.mConfig.value3;
                                        mMissionMapList.Add(sd);
                                    }
                        }
                }
                
                //生成关卡逻辑数据
                protected void CreateLevelData()
                {
                 // Generates a whole loop from base and total difficulty, newest level, loop
                 // number and the remaining markers.
                 MapCreaterData logicCreater = new MapCreaterData();
                 logicCreater.mBaseDiffiult = mLevelPreData.mSeletDifficult;
                 logicCreater.mNewestLevel = mLevelPreData.mNewestLevel;
                 logicCreater.mTotalDiffiult = runDifficult;
                 logicCreater.mNowLoop = mLoop;
                 logicCreater.mMissionList = mMissionMapList;
                 MapFactory.GenerateCompeleteLoopLevelData(logicCreater);
                 //出栈
                 for (int i = 0; i < logicCreater.mResultList.Count; i++)
                {
                    LevelLogicData vss = logicCreater.mResultList[i];
                    // Markers placed into a section are removed from mMissionMapList, the same
                    // list handed to the generator, so the next loop only receives unplaced ones.
                    if (vss.mMissionMap != null)
                    {
                        mMissionMapList.Remove(vss.mMissionMap);
                    }
                 }
                  mLevelDataList = logicCreater.mResultList;
                }
		
                //首次加载一章节,此时只需要一个章节
                protected void LoadFirstLevelRes()
                {
                    // Only registers the first map prefab in the cache; no cache request is sent
                    // here.
                    mResCache = ToolInterface.GetCurretResCahce();
                    if (mLevelDataList.Count <= 0)
                    {
                        Debug.LogError("关卡数据为空");
                        return;
                    }
                    LevelLogicData data = mLevelDataList[0];
                    int section = data.mSceneIndex-1;
                    mCurrentResName = mLevelResNameList[section];
                    mResCache.AddLocal(mCurrentResName , mCurrentResName);
                    
                    MHGlobalData globa = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
                    // Extra scene names from the global test data come first in the batch.
                    string[] additonalScene = globa.mTestDatas.mSceneRoot;
                    List<string> SectionResource = new List<string>();
                    if (additonalScene!=null && additonalScene.Length>0)
                    {
                        for(int i = 0;i<additonalScene.Length;i++)
                        {
                            SectionResource.Add(additonalScene[i]);
                        }
                    }
                    
                    //加载段落随机范围：
                    for (int re = 0; re < data.mLevelResName.Count; re++)
                    {
                        SectionResource.Add(data.mLevelResName[re]);
                    }
                    //boss也一样的
                    if (data.mLevelSectionType == eLevelSectionType.BossMode)
                    {
                         // Boss sections add the full boss list for their scene; the loader loads
                         // names repeated across these sources only once.
                         SectionResource.AddRange( GetSceneResName(eLevelSectionType.BossMode ,data.mSceneIndex, data));
                    }

                    this.mIsFirstSectionResLoad = false;
                    bool same =  LoadSectionByScene(SectionResource , new ResCallBackEvent(FirstLoadRes));
					// A false return means no batch was started, so the first-load flag is set
					// here instead of by FirstLoadRes.
					if(!same)
						this.mIsFirstSectionResLoad = true;
                }
				
                protected void FillResNameToLevelLogicData(LevelLogicData _firstData)
                {
                    //boss随机的部分
                    if(_firstData.mLevelSectionType == eLevelSectionType.BossMode)
                    {
                        return;
                    }
                    // Section count comes from the section's difficulty; a null name list (unknown
                    // scene index or type) adds nothing.
                    int sectionNumber =   CountDatabase.Get_Level_SectionNumber(_firstData.mDifficulty);
                    List<string> SectionResource = this.GetSceneResName(_firstData.mLevelSectionType ,_firstData.mSceneIndex,_firstData);
                    if (SectionResource != null)
                    {
                        // A guide number n picks entry n-1, so 2 gives the second guide section.
                        if(_firstData.mGuideNumber>0)
                                {
                                    int section = _firstData.mGuideNumber - 1;
                                    _firstData.mLevelResName.Add(SectionResource[section]);
                                }else{
                                    for (int i = 0; i < sectionNumber; i++)
                                    {
                                               // Otherwise there are sectionNumber picks, drawn
                                               // with repetition; the int Range upper bound is
                                               // exclusive, so with 4 names each pick is 0 to 3.
                                               int id = UnityEngine.Random.Range(0, SectionResource.Count);
                                               _firstData.mLevelResName.Add(SectionResource[id]);
                                     }
                                }
                    }
                }

                /// <summary>
                /// A guide number overrides type and scene; other combinations outside scenes 1 to
                /// 3 return null. A fresh copy is returned so callers can remove entries without
                /// touching the table.
                /// </summary>
                public List<string> GetSceneResName(eLevelSectionType _type ,int _scene,LevelLogicData _logicdata)
                {
                    List<string> _secName = null;
                    List<string> targetlist = null;
                     if(_logicdata.mGuideNumber>0)
                     {
                              _secName = ResNameTable.mS_Guide;
                     }else if (_type == eLevelSectionType.FreeMode)
                     {

                        if (_scene == 1)
                        {
                           _secName = ResNameTable.mS_NormalL1;
                        }
                        else if (_scene == 2)
                        {
                            _secName = ResNameTable.mS_NormalL2;
                        }
                        else if (_scene == 3)
                        {
                            _secName = ResNameTable.mS_NormalL3;

                        }

                    } else if (_type == eLevelSectionType.SpecialMode)
                    {

                        if (_scene == 1)
                        {
                           _secName = ResNameTable.mS_FlyL1;

                        }
                        else if (_scene == 2)
                        {
                           _secName = ResNameTable.mS_FlyL2;

                        }
                        else if (_scene == 3)
                        {
                           _secName = ResNameTable.mS_FlyL3;

                        }

                    }
                    else if (_type == eLevelSectionType.BossMode)
                    {

                        if (_scene == 1)
                        {
                          _secName = ResNameTable.mS_BossL1;
                        }
                        else if (_scene == 2)
                        {
                             _secName = ResNameTable.mS_BossL2;
                        }
                        else if (_scene == 3)
                        {
                             _secName = ResNameTable.mS_BossL3;
                        }
                    }
                    
                    if(_secName!=null)
                    {
                         targetlist = new List<string>();
                        for(int i =0;i<_secName.Count;i++)
                        {
                            targetlist.Add(_secName[i]);
                        }
                    }
                     return targetlist;
                }
		
                public GameObject GetSectionResByName(string _resName)
                {
                    // Returns the extracted, inactive section root; the loader logs and returns
                    // null for unknown names.
                    GameObject _prefab = mGlobalRes.mSceneMgr.GetResByName(_resName);
                    return _prefab;
                }
		
                public GameObject GetResByName(string _resName)
                {
                    if (mResCache == null)
                        mResCache = ToolInterface.GetCurretResCahce();
                    // The cast gives null when the cached entry is not a GameObject.
                    GameObject superPrefab = mResCache.GetRes(_resName) as GameObject;
                    return superPrefab;
                }
		
		
        public GameObject GetTestObj()
        {
            if (mResCache == null)
                mResCache = ToolInterface.GetCurretResCahce();
                  return null;
        }
		public void TestCopy()
		{
		}
		public void TestLoad()
		{
		}
		
		public void Destory()
		{
				mGlobalRes = null;
				mLevelPreData = null;
                // Only the resource callback list is cleared; scene callbacks and level data are
                // kept.
                mResBackList.Clear();
                mResBackList = null;
		}
}
