/*
 * Builds and runs a scene. Init creates slow, base and function layers under the map root, fetches
 * the unit module and the global main camera, and gives the memory and function layer to a
 * SpaceDataProxy. CreateMap puts the GalaxyData base root into the base layer and pairs layer
 * roots, sorted by rate, with SpaceCameras inside the slow layer. Update feeds the player position
 * to the proxy, moves the main camera onto the player, then updates each SpaceCamera, and Clear
 * empties the proxy, layers and cameras.
 */
using System.Collections.Generic;
using UnityEngine;

// 用这个类表达游戏的场景，或者说可以表达一个场景
public class SpaceMgr
{
	protected SpaceMemory mSpaceMemory;
	protected MHGlobalData mGlobalData;

	// 地图节点
	private GameObject mMapRoot;
	// 减速层
	private GameObject mLayerSlow;
	// 最底层
	private GameObject mLayerBase;
	// 功能层
	private GameObject mLayerBaseFunction;

	// 游戏数据管理
	private SpaceDataProxy mDataProxy;

	private MHUnit mUnit;
	private SpritePlayer mPlayer;
	private tk2dCamera mMainCamera;
	private List<SpaceCamera> mSpaceCameras;

	public SpaceMgr()
	{

	}

	public SpaceDataProxy DataProxy
	{
		get
		{
			return this.mDataProxy;
		}
	}


	public GameObject LayerBaseFunction
	{
		get
		{
			return mLayerBaseFunction;
		}
	}

	/// <summary>
	/// Must run before Clear, CreateMap or Update, because they use the layers, camera list and
	/// proxy created here.
	/// </summary>
	public void Init(GameObject _root, SpaceMemory _memory)
	{
		this.mMapRoot = _root;
		this.mSpaceMemory = _memory;

		this.mLayerSlow = new GameObject();
		mLayerSlow.name = "LayerSlow";
		mLayerSlow.SetGameObjectParent(this.mMapRoot.transform);

		this.mLayerBase = new GameObject();
		mLayerBase.name = "LayerBase";
		mLayerBase.SetGameObjectParent(this.mMapRoot.transform);

		this.mLayerBaseFunction = new GameObject();
		mLayerBaseFunction.name = "LayerBaseFunction";
		mLayerBaseFunction.SetGameObjectParent(this.mMapRoot.transform);

		this.mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
		this.mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		this.mMainCamera = mGlobalData.mMainCamera;

		this.mSpaceCameras = new List<SpaceCamera>();

		this.mDataProxy = new SpaceDataProxy();
		this.mDataProxy.Init(this.mSpaceMemory, this.mLayerBaseFunction);
	}

	public void Clear()
	{
		this.mDataProxy.Clear();

		ClearRoot(this.mLayerSlow);
		ClearRoot(this.mLayerBase);
		ClearRoot(this.mLayerBaseFunction);
		for (int i = 0; i < mSpaceCameras.Count; ++i)
		{
			mSpaceCameras[i].Clear();
		}
	}

	public void CreateMap()
	{
		GameObject game_root = mSpaceMemory.root;
		// The memory's root must carry a GalaxyRecord component for CreateMap to find the data.
		GalaxyRecord galaxy_record = game_root.GetComponent<GalaxyRecord>();
		GalaxyData galaxy_data = galaxy_record.mData;

		// 创建最底层的root
		if (galaxy_data.mBaseRoot != null)
		{
			GameObject base_root = GameObject.Instantiate(galaxy_data.mBaseRoot) as GameObject;
			base_root.SetGameObjectParent(mLayerBase.transform);
		}
		else
		{
			Debug.LogError("GalaxyData.mBaseRoot is Null!");
		}

		// 清除所有的相机数据
		for (int i = 0; i < mSpaceCameras.Count; ++i)
		{
			mSpaceCameras[i].Clear();
		}

		// 数据转换是跟摄像机有关系的,为了将相对距离小一点的放在LayerData的底层显示
		galaxy_data.mLayerData.Sort(SortCameraByRate);

		// The sort puts the highest mRate first, so camera 0 gets the largest-rate layer. With 3
		// layers and 2 cameras, the lowest-rate layer is not instantiated.
		for (int i = 0; i < galaxy_data.mLayerData.Count; ++i)
		{
			// camera从最底层开始用
			if (i >= mSpaceCameras.Count)
			{
				break;
			}

			SpaceCamera space_camera = mSpaceCameras[i];
			LayerData layer_data = galaxy_data.mLayerData[i];

			GameObject layer_root = GameObject.Instantiate(layer_data.mRoot) as GameObject;
			layer_root.SetGameObjectParent(mLayerSlow.transform);
			// 调整Z值
			Vector3 pos = layer_root.transform.position;
			// Each layer sits 1000 units beyond its own camera's z.
			pos.z = space_camera.mOpCamera.transform.position.z + 1000;
			layer_root.transform.position = pos;
			space_camera.mMainCamera = this.mMainCamera;
			// The camera stores the inverse rate: a layer mRate of 4 gives 0.25.
			space_camera.mRate = 1.0f / layer_data.mRate;
			space_camera.mRoot = layer_root;
		}

		// 准备组件
		mDataProxy.SetData();
	}

	// 显示
	protected void UpdateItemInPos(Vector3 _pos)
	{
		this.mDataProxy.UpdatePos(_pos);
		this.mDataProxy.Update();
	}

	/// <summary>
	/// Descending comparator: a smaller _a rate returns 1 so _a sorts after _b. List.Sort is not
	/// stable, so layers with equal rates may come out in any order.
	/// </summary>
	private int SortCameraByRate(LayerData _a, LayerData _b)
	{
		if (_a.mRate < _b.mRate)
		{
			return 1;
		}
		else if (_a.mRate > _b.mRate)
		{
			return -1;
		}
		return 0;
	}

	public void Update()
	{
		// The proxy sees the player position before the main camera is moved this frame.
		UpdateItemInPos(mPlayer.mRoot.transform.position);
		UpdateCamera();

		for (int i = 0; i < mSpaceCameras.Count; ++i)
		{
			mSpaceCameras[i].Update();
		}
	}
	// 更新摄像机
	private void UpdateCamera()
	{
		// 让摄像头跟随主角
		Vector3 main_cp = mMainCamera.transform.position;
		// Only x and y follow the player; the camera keeps its own z.
		main_cp.x = mPlayer.mRoot.transform.position.x;
		main_cp.y = mPlayer.mRoot.transform.position.y;
		mMainCamera.transform.position = main_cp;
	}

	private void ClearRoot(GameObject _go)
	{
		// Destroy is deferred to the end of the frame, so childCount and the child indices stay
		// fixed while this loop runs.
		for (int i = 0; i < _go.transform.childCount; ++i)
		{
			GameObject go = _go.transform.GetChild(i).gameObject;
			GameObject.Destroy(go);
		}
	}
}
