/*
 * Keeps a fly-mode particle effect lined up with the camera. StartToFlyMode takes over the given
 * root, destroying any previous one, plays its particle systems and places it. While flying,
 * Update copies the camera's x onto the root. EndToFlyMode stops the particles but keeps the root
 * until Destory.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyModeMgr 
{
		protected bool mIsRunFly;
		protected MHCameraMove mCameraMove;
		protected GameObject mEftRoot;

		public FlyModeMgr()
		{
				
		}
		public void Init()
		{
				mIsRunFly = false;
				mCameraMove= ToolInterface.GetMoudleHandler<MHCameraMove>();
		}
		//飞行模式带钱的特效
		public void StartToFlyMode( GameObject _root)
		{
				mIsRunFly = true;
			if(mEftRoot!=null)
			{
					Object.Destroy(mEftRoot);
			}
				mEftRoot = _root;
				SetAllParitcleVisible(true);
				// Update runs first to set x; y and z are then forced to 0 and 550.
				Update();
				Vector3 pos = mEftRoot.transform.position;
				pos.z = 550;
				pos.y = 0;
				mEftRoot.transform.position = pos;
		}
		//结束飞行模式
		public void EndToFlyMode()
		{
				mIsRunFly = false;
				SetAllParitcleVisible(false);
		}
		//销毁
		public void Destory()
		{
				if(mEftRoot!=null)
				{
					Object.Destroy(mEftRoot);
				}
				mEftRoot = null;
		}
		//设置所有粒子的播放状态
		protected void SetAllParitcleVisible(bool _end)
		{
				if(mEftRoot==null)
				{
						return;
				}
				List<ParticleSystem> pe = ToolsEx.FindScriptInChilds<ParticleSystem>(mEftRoot);
				for(int i = 0;i<pe.Count;i++)
				if(_end)
				{
								pe[i].Play();
				}else{
								pe[i].Stop();
				}
		}
		//更新
		public void Update()
		{
				if(!mIsRunFly)
					return;
				if(mEftRoot!=null)
				{
						Vector3 pos = mCameraMove.CameraPos;
						Vector3 root = mEftRoot.transform.position;
						root.x = pos.x;
						mEftRoot.transform.position = root;
				}
		}
		
}
