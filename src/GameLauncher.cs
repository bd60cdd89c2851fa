/*
 * Sets up a MonoBehaviour that creates a ResourceManager and an EventBus in Awake. Each Update
 * advances the TimeMgr clock and then updates the resource manager, and FixedUpdate forwards to
 * FastFrameManager. initaProcess wires a ThreadNetPipe by linking pairs of ThreadHandlerType
 * values with handler objects before starting it. The attribute-marked test types next to it only
 * log an int field through Debug.LogError.
 */
using CorrelateLib;
using UnityEngine;
using Poly2Tri;

[EventClass]
public class testEventOne
{
	public int value;
}

public class testEvent1 : AutoLogicGenerate
{

	[EventMethod(1)]
	public void aaab35bb(testEventOne _value)
	{
		Debug.LogError("testEvent1 Value:" + _value.value);
	}
}

[InterfaceClass]
public class i_test
{
	public int value1;
	public int value2;
}


public class interfaceTest
{
	[InterfaceMethod]
	public void adduejkd(i_test _value)
	{
		Debug.LogError("adduejkd Value:" + _value.value1);
	}
}

public class interfaceTest2
{
	[InterfaceMethod]
	public void dddggg(i_test _value)
	{
		Debug.LogError("adduejkd2 Value:" + _value.value1);
	}
}

public class GameLauncher : MonoBehaviour
{
	public Material m1;
	public Material m2;

    private ResourceManager mManager;

	SIResource mCollection1;
	SIResource mCollection2;

	SIResourceBinary mCollectionData;

	ThreadNetPipe m_Handler;

    private EventBus mBus;

    void Awake()
    {
        mManager = new ResourceManager();

        mBus = new EventBus();
    }

	private void initaProcess()
	{
		m_Handler = new ThreadNetPipe();

		// Type1 and Type2 are linked in both directions, through a ThreadEmpty one way and a
		// ThreadTimer(0.5f) the other; Type2 also fans out to Type5, Type3 and Type6.
		m_Handler.Add((int)ThreadHandlerType.Type1, (int)ThreadHandlerType.Type2, new ThreadEmpty());
		m_Handler.Add((int)ThreadHandlerType.Type1, (int)ThreadHandlerType.Type4, new ThreadTimer(0.5f));
		m_Handler.Add((int)ThreadHandlerType.Type2, (int)ThreadHandlerType.Type5, new ThreadSyncLock());
		m_Handler.Add((int)ThreadHandlerType.Type2, (int)ThreadHandlerType.Type1, new ThreadTimer(0.5f));
		m_Handler.Add((int)ThreadHandlerType.Type2, (int)ThreadHandlerType.Type3, new ThreadTimer(2.5f));
		m_Handler.Add((int)ThreadHandlerType.Type2, (int)ThreadHandlerType.Type6, new ThreadEmpty());

		// Start and Test run only after every link has been added.
		m_Handler.Start();
		m_Handler.Test();
	}


    void Update()
    {
		// The clock advances before mManager.Update runs in the same frame.
		TimeMgr.instance.UpdateTime();

        mManager.Update();
    }
    
    private static void ExtractImageAsync(AssetBundle resourceBundle)
    {
        var tAssetBundle = resourceBundle;
        var tBundleGameObject = (GameObject)tAssetBundle.mainAsset;
        var tImgHolder = tBundleGameObject.GetComponent<AloneImageHolder>();
        // A texture is built only for holders flagged SaveToBytes; otherwise tImgHolder.Texture is
        // left as it was.
        if (tImgHolder.SaveToBytes)
        {
            var tTexture = new Texture2D(tImgHolder.Desc_ImageWidth, tImgHolder.Desc_ImageHeight);
            tTexture.name = tImgHolder.Desc_ImageName;
            // LoadImage decodes the bytes and resizes the texture to the image, so the Desc width
            // and height only set the starting size.
            tTexture.LoadImage(tImgHolder.ImageData);
            tImgHolder.Texture = tTexture;
        }
    }


    void FixedUpdate()
    {
        FastFrameManager.FixedUpdate();
    }

    

    void OnApplicationQuit()
    {
    }
}
