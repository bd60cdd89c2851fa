/*
 * Builds and scrolls a parallax backdrop. Init needs mMapRoot and mGlobalData set and creates a
 * root at the far camera's position. CreateFarObjects needs mLevelDataMgr and adds the current
 * section's ground image plus two repeating tile strips at different depths. UpdateCameraMove
 * shifts each strip against the camera delta at its own rate and recycles tiles that leave on the
 * left.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarSpaceMgr  
{
		public GameObject mMapRoot;
		public MHGlobalData mGlobalData;
		public LevelDataMgr mLevelDataMgr;
		
		protected GameObject mFarRoot;
		protected tk2dCamera mFarCamera;
		protected GameObject mGroundMap;
		
		/// <summary>
		/// Tiles of the nearer strip (z 1000) and the farther strip (z 1500), in placement order.
		/// </summary>
		protected List<GameObject> mFarObjectsList;
		protected List<GameObject> mFarFarObjectsList;
		
		/// <summary>
		/// Strip length, tile count times tile width; added to a tile's x when it wraps.
		/// </summary>
		protected float mFarlength = 0f;
		protected float mFarFarlength = 0f;
		
		protected float mSingleFarLength = 0f;
		protected float mSingleFarFarLength = 0f;
		
		
		/// <summary>
		/// Half the screen width, read when the object is built; strips start at -mBeginX and wrap
		/// past -(width + mBeginX).
		/// </summary>
		protected float mBeginX = DisplayTool.mScreenWidth*0.5f;//发生初始移动的距离
		
		public FarSpaceMgr()
		{
			
		}
		public void Init()
		{
				mFarCamera = mGlobalData.mFarCamera;
				mFarFarObjectsList = new List<GameObject>();
				mFarObjectsList = new List<GameObject>();
				mFarRoot = new GameObject();
				mFarRoot.name = "FarSpace";
				ToolsEx.SetGameObjectParent(mFarRoot,mMapRoot.transform);
				mFarRoot.transform.position = mFarCamera.transform.position;
		}

		public void CreateFarObjects()
		{
				InitBack();
				InitBackObjs();
		}
        //刷新底图
		private void InitBack()
		{
			SectionResStamp sectionRes = mLevelDataMgr.GetCurrentResStamp();
			GameObject _objSrc = sectionRes.mGound;
			mGroundMap = MonoBehaviour.Instantiate(_objSrc) as GameObject;
			ToolsEx.SetGameObjectParent(mGroundMap,mFarRoot.transform);
			// Local z 1999 places the ground behind both strips; it is scaled by 1.2 in x and y.
			mGroundMap.transform.localPosition = new Vector3(0,0,1999);
			mGroundMap.transform.localScale = new Vector3(1.2f,1.2f,1);
		}
		
		private void InitBackObjs()
		{
			SectionResStamp sectionRes = mLevelDataMgr.GetCurrentResStamp();
				GameObject[] objsrc = sectionRes.mFarObjList;
				// Entry 0 supplies the nearer tile and entry 1 the farther; both prefabs need a
				// SectionRootStamp for their width.
				GameObject farObj = objsrc[0];
				GameObject farFarObj = objsrc[1];
				
				float _beginX =-mBeginX;
				
				SectionRootStamp _objsrc = farObj.gameObject.GetComponent<SectionRootStamp>();
				SectionRootStamp _farsrc = farFarObj.gameObject.GetComponent<SectionRootStamp>();
				mSingleFarLength = _objsrc.mWidth;
				mSingleFarFarLength = _farsrc.mWidth;
				
				// Places up to 10 tiles and stops once the next x reaches 2880 with at least two
				// placed. With width 1000 and half-width 640, tiles go to -640, 360, 1360 and
				// 2360; x then becomes 3360 and the loop stops with 4 tiles, giving a length of
				// 4000.
				for(int i =0;i<10;i++)
				{
							GameObject tarObj = GameObject.Instantiate(_objsrc.gameObject) as GameObject;
							ToolsEx.SetGameObjectParent(tarObj,mFarRoot.transform);
							float agvY = DisplayTool.mScreenHeight*0.03f;
							float sY = Random.Range(-agvY,agvY);
							tarObj.transform.localPosition = new Vector3(_beginX,sY,1000);
							mFarObjectsList.Add(tarObj);
							
							_beginX += mSingleFarLength;
							
							if(_beginX >= 2880&&mFarObjectsList.Count>=2)
								break;
				}
				
				mFarlength = mFarObjectsList.Count*mSingleFarLength;
				
				 _beginX =-mBeginX;
				for(int a =0;a<10;a++)
				{
							GameObject tarObj = GameObject.Instantiate(_farsrc.gameObject) as GameObject;
							ToolsEx.SetGameObjectParent(tarObj,mFarRoot.transform);
							float agvY = DisplayTool.mScreenHeight*0.03f;
							float sY = Random.Range(-agvY,agvY);
							tarObj.transform.localPosition = new Vector3(  _beginX,sY,1500);
							mFarFarObjectsList.Add(tarObj);
							
							_beginX += mSingleFarFarLength;
				
							if(_beginX >= 2880&&mFarFarObjectsList.Count>=2)
									break;
				}
				
				mFarFarlength = mFarFarObjectsList.Count*mSingleFarFarLength;	
		}
		//----------------------跑动相关---------------------//
		public void UpdateCameraMove(Vector3 _dlt)
		{
				for(int i = 0;i<mFarObjectsList.Count;i++)
				{
							GameObject o = mFarObjectsList[i];
							// The nearer strip moves against the camera delta at 17.5% and the
							// farther one at 4.5%, so it appears more distant; y follows the delta
							// too.
							Vector3 dis = -_dlt*0.175f;
							Vector3 posit =  o.transform.localPosition;
							posit.x +=dis.x;
							posit.y +=dis.y;
							// Only the left edge is checked. With width 1000, half-width 640 and
							// length 4000, a tile at -1645 passes -1640 and jumps to 2355.
							if(posit.x <= -mSingleFarLength-mBeginX)
							{
									posit.x +=mFarlength;
							}
							o.transform.localPosition = posit;
				}
				
				for(int i = 0;i<mFarFarObjectsList.Count;i++)
				{
								GameObject o = mFarFarObjectsList[i];
								Vector3 dis = -_dlt * 0.045f;
							Vector3 posit =  o.transform.localPosition;
							posit.x +=dis.x;
							posit.y +=dis.y;
							
							if(posit.x <= -mSingleFarFarLength-mBeginX)
							{
									posit.x +=mFarFarlength;
							}
							o.transform.localPosition = posit;
				}
		}
		//---------------------清理地图---------------------//
		public void ClearFarMap()
		{
				for(int i =0;i<mFarObjectsList.Count;i++)
				{
						Object.Destroy(mFarObjectsList[i]);
				}
				
				for(int i =0;i<mFarFarObjectsList.Count;i++)
				{
						Object.Destroy(mFarFarObjectsList[i]);
				}
				
					mFarFarObjectsList.Clear();
					mFarObjectsList.Clear();
					if(mGroundMap!=null)
					{
							Object.Destroy(mGroundMap);
					}
		}
		//---------------------最终销毁---------------------//
		public void Destory()
		{
				ClearFarMap();
				Object.Destroy(mGroundMap);
				mGroundMap = null;
		}
}
