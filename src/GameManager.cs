/*
 * On Awake it records itself as Instance, sets app-wide frame and background options, and starts
 * async loads of every asset bundle. A coroutine then waits for those loads and runs Init once.
 * Init builds the UI root, loads data, starts each manager, reads saved settings and opens the
 * start window.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }
    public static bool m_IsShake;
    public static bool m_RemoveAd;
    public static int m_CoinNum;
    public static int m_GameTimes;

    public enum GameMode { Happy, Match }

    private void Awake()
    {
        Instance = this;
        Application.targetFrameRate = 60;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        Application.runInBackground = true;
        AssetBundleManager.Instance.Init();
        int[] bundleNames = (int[])System.Enum.GetValues(typeof(AssetBundleNames));
        for (int i = 0; i < bundleNames.Length; i++)
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync((AssetBundleNames)bundleNames[i]);
        }
        StartCoroutine(WaitForLoadAllAssetBundles());

    }
    
    public void Init()
    {
        Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot")).GetComponent<UIRoot>().Init();
        GameDataManager.Init();
        LanguageManager.Instance.Init();
        WindowManager.Instance.Init();
        SoundManager.Instance.Init();
        IAPManager.Instance.Init();
        AdManager.Instance.Init();
        // Settings are read after GameDataManager.Init has loaded the global file; shake defaults
        // to true and coins default to 5000.
        m_IsShake = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, true.ToString()).ToBool();
        m_RemoveAd = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyRemoveAD, "").ToBool();
        m_CoinNum = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCoins, "5000").ToInt();
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        SoundManager.Instance.PlayBGM(SoundName.bgm_game, 1);
    }
    private System.Collections.IEnumerator WaitForLoadAllAssetBundles()
    {
        // Checks once per frame until the bundle manager reports no loads in progress.
        while (AssetBundleManager.Instance.IsLoadAssetBundle)
        {
            yield return 0;
        }
        Init();
    }
}
