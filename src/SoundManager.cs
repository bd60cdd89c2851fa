/*
 * Builds an "AudioManager" root with separate BGM and effect child roots and keeps a registry from
 * names to sound resources. Playing a name instantiates its registered object, attaches an
 * AudioMono and parents it under the matching root. Only one BGM is tracked at a time; it loops
 * and its volume is its original volume times the BGM volume. Effects take the effect volume when
 * they start and are destroyed by their AudioMono after their lifetime. Resources must be
 * registered before PlayBGM or PlaySoundEffect, otherwise an error is logged and nothing plays.
 */
using UnityEngine;
using System.Collections.Generic;
public delegate void Event_BGMDestory();

public class SoundManager
{

    #region 变量

    //资源
    protected Dictionary<string, Soundres> mResStore;
    //
    protected GameObject mSoundRoot;
    // BGM
    protected GameObject mBGMRoot;
    //音效
    protected GameObject mEftRoot;
    // BGM
    protected AudioMono mBGMAudio = null;
    protected float mBGMVolume;
    protected bool mBGMSwitch;
    // 音效
    protected float mEFTVolume;
    protected bool mEFTSwitch;
    #endregion ====================================

    #region 构造释放

    public SoundManager()
    {
        mResStore = new Dictionary<string, Soundres>();
        // The root sits at the world origin; both child roots are then reset to identity local
        // transforms beneath it.
        this.mSoundRoot = new GameObject();
        this.mSoundRoot.transform.position = Vector3.zero;
        this.mSoundRoot.transform.localRotation = Quaternion.identity;
        this.mSoundRoot.transform.localScale = new Vector3(1f, 1f, 1f);
        this.mSoundRoot.name = "AudioManager";

        mBGMRoot = new GameObject();
        mBGMRoot.name = "BGMRoot";
        ResetTransformParent(mBGMRoot.transform, mSoundRoot.transform);


        mEftRoot = new GameObject();
        mEftRoot.name = "EftRoot";
        ResetTransformParent(mEftRoot.transform, mSoundRoot.transform);

        // These defaults hold until Init replaces them with stored settings.
        mBGMSwitch = true;
        mBGMVolume = 1f;
        mEFTSwitch = true;
        mEFTVolume = 1;
    }

    // 获得当前播放的背景音乐
    public AudioMono nowPlayBgm
    {
        get
        {
            return mBGMAudio;
        }
    }

    private void ResetTransformParent(Transform _now,Transform _parent)
    {
        // With a null parent, only the local transform is reset.
        if (_parent != null)
            _now.parent = _parent.transform;
        _now.localPosition = Vector3.zero;
        _now.localRotation = Quaternion.identity;
        _now.localScale = new Vector3(1f, 1f, 1f);
	}


	public static void ClearChildren(Transform playerInfoNode)
	{
		// Destroy is deferred to the end of the frame, so childCount and child indices stay stable
		// during the loop and every child is removed.
		for (int i = 0; i < playerInfoNode.childCount; i++)
		{
			var childGo = playerInfoNode.GetChild(i).gameObject;
			GameObject.Destroy(childGo);
		}
	}

    #endregion ====================================

    #region 其他功能

    // 音乐控制接口 ------------------------------
    // 音乐 
    public float bgmVolume
    {
        get
        {
            return mBGMVolume;
        }
        set
        {
            mBGMVolume = value;

            // Clamps to [0,1], e.g. 1.5 becomes 1 and -0.2 becomes 0, then applies the result to
            // the current BGM at once.
            if (mBGMVolume <= 0) mBGMVolume = 0;
            if (mBGMVolume >= 1f) mBGMVolume = 1f;
            SetBGMSoundVolume();
        }
    }

    public bool bgmSwitch
    {
        get
        {
            return mBGMSwitch;
        }
        set
        {
            bool old = mBGMSwitch;
            mBGMSwitch = value;
            // Acts only on a real change, so setting the same value twice does not restart or stop
            // the music.
            if (mBGMAudio != null && mBGMSwitch != old)
            {
                if (mBGMSwitch)
                {
                    this.mBGMAudio.mSource.Play();
                }
                else
                {
                    // playOnAwake is cleared along with stopping the source.
                    this.mBGMAudio.mSource.playOnAwake = false;
                    this.mBGMAudio.mSource.Stop();

                }
            }
        }
    }

    // 音效
    public bool eftSwitch
    {
        get
        {
            return mEFTSwitch;
        }
        set
        {
            // Only gates effects started later; effects already playing keep going.
            mEFTSwitch = value;
        }
    }

    public float eftVolume
    {
        get
        {
            return mEFTVolume;
        }
        set
        {
            // Only read when an effect starts, so effects already playing keep their volume.
            mEFTVolume = value;
            if (mEFTVolume <= 0) mEFTVolume = 0;
            if (mEFTVolume >= 1f) mEFTVolume = 1f;
        }
    }
    #endregion ====================================

    #region 接口
    public void Init()
    {
        // Goes through the property setters, so values are clamped and the BGM switch and volume
        // take effect. The keys match those written by SaveValue.
        eftVolume = PlayerPrefs.GetFloat("SoundValue", 1);
        eftSwitch = PlayerPrefs.GetInt("EnableSound", 1) == 1 ? true : false;
        bgmVolume = PlayerPrefs.GetFloat("MusicValue", 1);
        bgmSwitch = PlayerPrefs.GetInt("EnableMusic", 1) == 1 ? true : false;
    }
    public void SaveValue()
    {
        PlayerPrefs.SetFloat("MusicValue", bgmVolume);
        PlayerPrefs.SetInt("EnableMusic", bgmSwitch ? 1 : 0);
        PlayerPrefs.SetInt("EnableSound", eftSwitch ? 1 : 0);
        PlayerPrefs.SetFloat("SoundValue", eftVolume);
    }
        public void Destory()
    {

    }

    // 注册声音资源
    public void RegisterSoundRes(List<Soundres> _reslist)
    {
        // Each entry goes through the single-resource overload, so a duplicate is logged and
        // skipped while the rest still register.
        for (int i = 0; i < _reslist.Count; i++)
        {
            RegisterSoundRes(_reslist[i]);
        }
    }

    // 注册声音资源
    public void RegisterSoundRes(string _name, UnityEngine.Object _res)
    {
        Soundres _sres = new Soundres();
        _sres.name = _name;
        _sres.res = _res;
        RegisterSoundRes(_sres);
    }

    // 注册声音资源
    public void RegisterSoundRes(Soundres _soundres)
    {
        Soundres old = null;
        // The first registration of a name is kept; later ones with the same name are rejected.
        if (mResStore.TryGetValue(_soundres.name, out old))
        {
            Debug.LogError("声音资源已经存在:" + _soundres.name);
            return;
        }
        mResStore.Add(_soundres.name, _soundres);
    }

    // 注销声音资源
    public void UnregisterSoundRes(string _name)
    {
        Soundres old = null;
        // Removing an unknown name only logs an error.
        if (!mResStore.TryGetValue(_name, out old))
        {
            Debug.LogError("声音资源不存在，销毁无效:" + _name);
            return;
        }
        mResStore.Remove(_name);
    }

    // 背景音乐
    public void PlayBGM(string name)
    {
        // Stops and destroys the current BGM. ClearChildren also removes anything else under
        // BGMRoot. The new object is parented after that call, so the deferred destroys do not
        // reach it.
        DeleteAudio(mBGMAudio);
        mBGMAudio = null;
        ClearChildren(mBGMRoot.transform);
        AudioMono mono = CreateAudio(name);
        if (mono == null)
            return;
        mBGMAudio = mono;
        mono.mSource.loop = true;
        mono.mType = 0;
        // mLifeTime -1 together with isLoop true means AudioMono never destroys the BGM on its
        // own.
        mono.mLifeTime = -1;
        mono.isLoop = true;
        ResetTransformParent(mono.transform, mBGMRoot.transform);
        SetBGMSoundVolume();

        // The volume is set before playing; with the switch off, the BGM stays stopped until
        // bgmSwitch is set to true.
        if (mBGMSwitch)
        {
            mBGMAudio.mSource.Play();
        }
    }

    // 销毁
    public void DeleteBGM()
    {
        DeleteAudio(mBGMAudio);
        mBGMAudio = null;
    }

    // 暫停播放背景音樂
    public void PauseBGM(bool isPause)
    {
        // Does nothing without a BGM and does not check bgmSwitch.
        if (mBGMAudio != null)
        {
            if (isPause)
            {
                mBGMAudio.mSource.Pause();
            }
            else
            {
                mBGMAudio.mSource.UnPause();
            }
        }
    }

    // 根据外部的gameobject播放
    public AudioMono PlayAudioExternal(GameObject _sound, bool isloop = false)
    {
        // Returns null when effects are off, so callers must handle null. The given object must
        // carry an AudioSource; a copy is played, and its name comes from the given object.
        if (!eftSwitch)
            return null;
        GameObject go = GameObject.Instantiate(_sound);
        AudioSource source = go.GetComponent<AudioSource>();
        AudioMono mono = go.AddComponent<AudioMono>();
        mono.mSource = source;
        mono.mName = _sound.name;
        mono.mOrgvolume = source.volume;
        mono.mSource.loop = isloop;
        mono.isLoop = isloop;
        mono.mType = 1;
        // The lifetime is the source's current playback time, falling back to 5 seconds when that
        // is zero or less.
        mono.mLifeTime = mono.mSource.time;
        if (mono.mLifeTime <= 0)
            mono.mLifeTime = 5;
        // Scales the object's own volume, e.g. 0.8 with an effect volume of 0.5 plays at 0.4.
        mono.mSource.volume = mEFTVolume * mono.mSource.volume;
        mono.mSource.Play();
        ResetTransformParent(mono.transform, mEftRoot.transform);
        return mono;
    }

    // 播放特效声音
    public AudioMono PlaySoundEffect(string name, bool isloop = false)
    {
        if (!eftSwitch)
            return null;
        AudioMono mono = CreateAudio(name);
        if (mono == null)
            return null;

        mono.mSource.loop = isloop;
        mono.isLoop = isloop;


        mono.mType = 1;
        mono.mLifeTime = mono.mSource.time;
        if (mono.mLifeTime <= 0)
            mono.mLifeTime = 5;
        mono.mSource.volume = mEFTVolume * mono.mSource.volume;
        mono.mSource.Play();
        ResetTransformParent(mono.transform, mEftRoot.transform);
        return mono;
    }

    // 停止所有音效
    public void StopAllSoundEffect()
    {
        // Destroys every effect object, looping or not.
        ClearChildren(mEftRoot.transform);
    }

    public void DeleteEftAudio(string _audioName)
    {
        // Removes only the first child whose mName matches: the registered name for
        // PlaySoundEffect, or the given object's name for PlayAudioExternal.
        for (int i = 0; i < mEftRoot.transform.childCount; i++)
        {
            GameObject go = mEftRoot.transform.GetChild(i).gameObject;
            AudioMono mono = go.GetComponent<AudioMono>();
            if (mono!=null && mono.mName == _audioName)
            {
                GameObject.Destroy(go);
                break;
            }
        }
    }
    #endregion ==============================

    #region 私有函数
    private void DeleteAudio(AudioMono _audio)
    {
        if (_audio != null)
        {
            // Stops the source before its GameObject is destroyed later in the frame.
            _audio.mSource.Stop();
            GameObject.Destroy(_audio.gameObject);
        }
    }

    private AudioMono CreateAudio(string _audio)
    {
        Soundres res = null;
        // Unknown names return null. The registered object must instantiate as a GameObject with
        // an AudioSource. The source is neither played nor parented here; callers do that.
        if (!mResStore.TryGetValue(_audio, out res))
        {
            Debug.LogError("没有找到音源：" + _audio);
            return null;
        }
        GameObject go = GameObject.Instantiate(res.res) as GameObject;
        AudioSource source = go.GetComponent<AudioSource>();
        AudioMono mono = go.AddComponent<AudioMono>();
        mono.mSource = source;
        mono.mName = _audio;
        mono.mOrgvolume = source.volume;

        return mono;
    }

    void AudioOnDestory(AudioMono _audio)
    {
    }

    private void SetBGMSoundVolume()
    {
        // Always starts from mOrgvolume, so repeated changes do not compound: an original of 0.8
        // with a BGM volume of 0.5 gives 0.4.
        if (mBGMAudio != null)
            this.mBGMAudio.mSource.volume = this.mBGMAudio.mOrgvolume * this.mBGMVolume;
    }



    #endregion ====================================
}
