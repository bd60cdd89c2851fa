using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class ResourcePath
{
    public ResourcePath()
    { }

    /// <summary>
    /// 是否启用DLC
    /// </summary>
    private static bool mUseDLC = false;

    /// <summary>
    /// Off by default; when on, URI checks the DLC folder before any built-in location.
    /// </summary>
    public static bool UseDLC
    {
        set { mUseDLC = value; }
        get { return mUseDLC; }
    }

    /// <summary>
    /// 资源路径
    ///
    /// </summary>
    public static string URI(string fileName)
    {
        if (mUseDLC)
        {
            string DLCUri = ResourcePath.DLCUri + "/" + fileName;
            if (System.IO.File.Exists(DLCUri.Substring(DLCUri.IndexOf("file://") + "file://".Length)))
            {
                Debug.Log("DLC folder Exist: " + DLCUri);
                return DLCUri;
            }
        }
        if (fileName.EndsWith(".assetbundle"))
        {
            return AssetbundleBaseURL + fileName;
        }
        else if (fileName.EndsWith(".xml") || fileName.EndsWith(".json"))
        {
            return ConfigBaseURL + fileName;
        }
        else if (fileName.EndsWith(".txt") || fileName.EndsWith(".cs") || fileName.EndsWith(".koi"))
        {
            return CSLightBaseURL + fileName;
        }
        return fileName;
    }

    #region 资源路径定值

    /// <summary>
    /// Root of the shipped client resources; in the editors it sits two folders above the project's
    /// Assets folder.
    /// </summary>
    private static string ClientResBaseURL
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return "file://" + Application.dataPath + "/ClientRes/";
                case RuntimePlatform.Android:
                    return "jar:file://" + Application.dataPath + "!/assets/ClientRes/";
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    return "file://" + Application.dataPath + "/../../ClientRes/";
                default:
                    return "file://" + Application.dataPath + "/ClientRes/";
            }
        }
    }

    private static string ClientResourceURL
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return "file://" + Application.dataPath + "/Resources/";
                case RuntimePlatform.Android:
                    return "jar:file://" + Application.dataPath + "!/Resources/";
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    return "file://" + Application.dataPath + "/Resources/";
                default:
                    return "file://" + Application.dataPath + "/Resources/";
            }
        }
    }

    /// <summary>
    /// In the editors DLC sits one folder above Assets; on other platforms it lives under
    /// persistentDataPath.
    /// </summary>
    public static string DLCUri
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return "file://" + Application.persistentDataPath + "/DLC";
                case RuntimePlatform.Android:
                    return "file://" + Application.persistentDataPath + "/DLC";
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    return "file://" + Application.dataPath + "/../DLC";
                default:
                    return "file://" + Application.persistentDataPath + "/DLC";
            }
        }
    }

    public static string DLCPath
    {
        get
        {
            return DLCUri.Substring(DLCUri.IndexOf("file://") + "file://".Length);
        }
    }

    /// <summary>
    /// The macOS editor reads the iOS bundle set and the Windows editor the Android set; unlisted
    /// platforms fall back to the WebPlayer folder.
    /// </summary>
    public static string AssetbundleBaseURL
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return ClientResBaseURL + "Assetbundles_Ios/";
                case RuntimePlatform.Android:
                    return ClientResBaseURL + "Assetbundles_Android/";
                case RuntimePlatform.OSXEditor:
                    return ClientResBaseURL + "Assetbundles_Ios/";
                case RuntimePlatform.WindowsEditor:
                    return ClientResBaseURL + "Assetbundles_Android/";
                default:
                    return ClientResBaseURL + "Assetbundles_WebPlayer/";
            }
        }
    }

    public static string ConfigBaseURL
    {
        get
        {
            return ClientResBaseURL + "Config/";
        }
    }

    public static string CSLightBaseURL
    {
        get
        {
            return ClientResBaseURL + "Config/CSLight/";
        }
    }

    /// <summary>
    /// Resolves the name through URI and drops the scheme by its length. On Android it returns true
    /// without checking the file; elsewhere File.Exists decides. A null or empty name is logged and
    /// returns false.
    /// </summary>
    public static bool IsFileExists(string fileName)
    {
        if (!string.IsNullOrEmpty(fileName))
        {
            string filePath = URI(fileName);
            if (Application.platform == RuntimePlatform.Android)
            {
                filePath = filePath.Remove(0, "jar:file://".Length);
                return true;
            }
            else
            {
                filePath = filePath.Remove(0, "file://".Length);
                return File.Exists(filePath);
            }
        }
        Debug.LogError("File name is null or empty.");
        return false;
    }

    #endregion
}
