/*
 * Loads the game's AssetBundles from a per-platform folder under StreamingAssets, then serves
 * assets and scenes out of them. Init must run first, because it builds the folder path and reads
 * the manifest. A bundle can load synchronously, going straight into the loaded table. It can also
 * load asynchronously as a request, which Update moves into the loaded table once it is done. A
 * bundle name sits in at most one of the two tables at a time. Asset and scene loads succeed only
 * after their bundle has reached the loaded table.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// 异步回调接口（无返回值异步函数专用）
/// </summary>
public delegate void LoadFinishCallBack(UnityEngine.Object obj);

/// <summary>
/// 声明资源bundle文件
/// </summary>
public enum AssetBundleNames
{
    gamedatas,
    textures,
    prefabs,
    sounds,
    others
}

public class AssetBundleManager : MonoBehaviour
{
    #region Member

    // 单例管理器
    private static AssetBundleManager m_Instance;
    /// <summary>
    /// Created lazily as a component on the GameManager's object. Unity's overloaded bool test also
    /// treats a destroyed component as missing, so a new one is added in that case.
    /// </summary>
    public static AssetBundleManager Instance
    {
        get
        {
            if (!m_Instance)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
            }
            return m_Instance;
        }
    }

    public const string AssetBundlesFolderName = "AssetBundles";

    // 资源包加载的路径
    private string m_LoadingAssetPath;
    /// <summary>
    /// True while any asynchronous bundle request is still waiting for Update to move it into the
    /// loaded table.
    /// </summary>
    public bool IsLoadAssetBundle
    {
        get
        {
            return m_AssetBundleRequests.Count > 0;
        }
    }

    /// <summary>
    /// Holds bundles that are ready to use. LoadAsset, LoadAssetAsync, LoadLevel and LoadLevelAsync
    /// look only here.
    /// </summary>
    private Dictionary<AssetBundleNames, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<AssetBundleNames, LoadedAssetBundle>();        // 已经加载的资源包集合

    /// <summary>
    /// Holds bundles still loading asynchronously, keyed by name, so a repeated request returns the
    /// same operation instead of starting a second load.
    /// </summary>
    private Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();        // 请求资源包集合

    private AssetBundleManifest m_AssetBundleManifest;

    #endregion

    #region Method

    /// <summary>
    /// 取得平台名字
    /// </summary>
    /// <returns></returns>
    public static string GetPlatformName()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
                return "OSX";
            default:
                return null;
        }
    }

    /// <summary>
    /// 得到已经加载的包
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="loadedAssetBundle"></param>
    /// <returns></returns>
    public bool GetLoadedAssetBundle(AssetBundleNames assetBundleName, out LoadedAssetBundle loadedAssetBundle)
    {
        // TryGetValue sets the out value again anyway, so this reset only covers the compiler's
        // definite-assignment rule.
        loadedAssetBundle = null;
        // 不存在就退出
        if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out loadedAssetBundle))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns></returns>
    public void Init()
    {
        // Example on Android: the folder becomes StreamingAssets/AssetBundles/Android/ with a
        // trailing slash. The manifest bundle is the file named after the platform inside it,
        // StreamingAssets/AssetBundles/Android/Android.
        m_LoadingAssetPath = Path.Combine(Application.streamingAssetsPath, AssetBundlesFolderName);
        m_LoadingAssetPath = Path.Combine(m_LoadingAssetPath , GetPlatformName()) + "/";
        m_AssetBundleManifest = AssetBundle.LoadFromFile(m_LoadingAssetPath + GetPlatformName()).mainAsset as AssetBundleManifest;
    }

    /// <summary>
    /// 异步加载资源包
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <returns></returns>
    public AssetBundleCreateRequest LoadAssetBundleAsync(AssetBundleNames assetBundleName)
    {
        // 已经加载过该资源包
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return null;
        }

        AssetBundleCreateRequest assetBundleRequest;
        // 已经请求过 直接返回请求
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out assetBundleRequest))
        {
            return assetBundleRequest;
        }

        // 讲此次新的资源请求加进去
        assetBundleRequest = AssetBundle.LoadFromFileAsync(m_LoadingAssetPath + assetBundleName + ".unity3d");
        m_AssetBundleRequests.Add(assetBundleName, assetBundleRequest);

        return assetBundleRequest;
    }

    /// <summary>
    /// 加载资源包
    /// </summary>
    /// <param name="assetBundleName"></param>
    public void LoadAssetBundle(AssetBundleNames assetBundleName)
    {
        //已经加载过该资源
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return;
        }

        AssetBundleCreateRequest assetBundleRequest;
        // 正在请求该资源包
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out assetBundleRequest))
        {
            return;
        }
        
        // Blocks until the bundle file is read, then makes the bundle usable at once without
        // waiting for Update.
        AssetBundle assetBundle = AssetBundle.LoadFromFile(m_LoadingAssetPath +  assetBundleName + ".unity3d");
        m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(assetBundle));
    }

    private void Update()
    {
        // Finished names are gathered first and removed afterwards, because removing keys from a
        // Dictionary during foreach throws InvalidOperationException.
        List<AssetBundleNames> finishedNames = new List<AssetBundleNames>();
        foreach (var keyValue in m_AssetBundleRequests)
        {
            // 加载完成的 放到m_LoadedAssetBundles里
            if (keyValue.Value.isDone)
            {
                // A request that completed this frame becomes a usable bundle here. Callers of
                // LoadAssetBundleAsync therefore see it in the loaded table only after the next
                // Update.
                m_LoadedAssetBundles.Add(keyValue.Key, new LoadedAssetBundle(keyValue.Value.assetBundle));
                finishedNames.Add(keyValue.Key);
            }
        }
        // 从请求队列将加载好的删除
        for(int i = 0;i < finishedNames.Count; i++)
        {
            m_AssetBundleRequests.Remove(finishedNames[i]);
        }
    }

    /// <summary>
    /// 同步加载资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="assetBundleName">AB包名</param>
    /// <param name="assetName">资源名</param>
    /// <returns></returns>
    public T LoadAsset<T>(AssetBundleNames assetBundleName, string assetName) where T : UnityEngine.Object
    {
        LoadedAssetBundle loadedAssetBundle;
        // Only bundles in the loaded table count. A bundle still loading asynchronously gives the
        // error path and a null result.
        if (GetLoadedAssetBundle(assetBundleName, out loadedAssetBundle))
        {
            return loadedAssetBundle.m_AssetBundle.LoadAsset<T>(assetName);
        }
        else
        {
            Debug.LogError("There is no asset with name \"" + assetName + "\" in loadedAssetBundle " + assetBundleName.ToString());
            return null;
        }
    }
    
    /// <summary>
    /// 异步加载
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames assetBundleName, string assetName, LoadFinishCallBack callBack = null) where T : UnityEngine.Object
    {
        LoadAssetOperationBase operation = null;

        // 看看是不是已经加载过了
        LoadedAssetBundle loadedAssetBundle;
        if (GetLoadedAssetBundle(assetBundleName, out loadedAssetBundle))
        {
            // When the bundle is not loaded, no request starts, and the method returns null
            // without logging.
            AssetBundleRequest request = loadedAssetBundle.m_AssetBundle.LoadAssetAsync<T>(assetName);
            operation = new LoadAssetOperation(request, callBack);
        }

        return operation;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="levelName"></param>
    /// <param name="loadMode"></param>
    public void LoadLevel(AssetBundleNames assetBundleName, string levelName, LoadSceneMode loadMode = LoadSceneMode.Single)
    {
        // The bundle is only checked for presence. The scene itself is looked up by name through
        // SceneManager.
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            SceneManager.LoadScene(levelName, loadMode);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + assetBundleName);
        }
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="levelName"></param>
    /// <param name="loadMode"></param>
    public LoadOperationBase LoadLevelAsync(AssetBundleNames assetBundleName, string levelName, LoadSceneMode loadMode = LoadSceneMode.Single, System.Action callBack = null)
    {
        LoadOperationBase operation = null;

        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            // LoadLevelOperation starts the scene load in its constructor, so the load is already
            // running when this returns.
            operation = new LoadLevelOperation(levelName, loadMode, callBack);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + assetBundleName);
        }
        return operation;
    }

    #endregion
}
