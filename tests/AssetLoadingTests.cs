/*
 * Exercises AssetBundleManager on the bundles that TestGame.Start loads. It covers synchronous and
 * callback-based asset loads, and synchronous and coroutine level loads. It also uses a fresh
 * manager whose bundles stay unloaded until LoadAssetBundle is called; requests on an unloaded
 * bundle give null and log an error line.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Job 13: loading assets and levels from the bundles on demand, and the error on a bundle not loaded.
public class AssetLoadingTests
{
    [Fact]
    public void LoadedBundlesServeAssetsSyncAndAsyncAndLevels()
    {
        TestGame.Start();
        AssetBundleManager bundles = AssetBundleManager.Instance;
        Sprite face = bundles.LoadAsset<Sprite>(AssetBundleNames.textures, "Face3");
        Assert.Equal("Face3", face.name);
        // An unknown asset name in a loaded bundle gives null.
        Assert.Null(bundles.LoadAsset<Sprite>(AssetBundleNames.textures, "Face30"));
        Object called = null;
        LoadAssetOperationBase load = bundles.LoadAssetAsync<Sprite>(AssetBundleNames.textures, "Face3", asset => called = asset);
        // The async operation is still pending before a frame runs. After one frame it has
        // finished and handed the same Sprite to both the callback and GetAsset.
        Assert.True(load.MoveNext());
        StandInPlayer.Frame();
        Assert.False(load.MoveNext());
        Assert.Same(face, called);
        Assert.Same(face, load.GetAsset<Sprite>());
        // LoadLevel switches the active scene at once, while LoadLevelAsync needs its coroutine to
        // run, here within 0.1 s.
        bundles.LoadLevel(AssetBundleNames.others, "Board");
        Assert.Equal("Board", SceneManager.GetActiveScene().name);
        bool done = false;
        GameManager.Instance.StartCoroutine(bundles.LoadLevelAsync(AssetBundleNames.others, "Menu", LoadSceneMode.Single, () => done = true));
        Assert.False(done);
        StandInPlayer.Step(0.1f);
        Assert.True(done);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ABundleNotLoadedLogsAnErrorUntilLoadAssetBundleLoadsIt()
    {
        TestGame.Start();
        // A manager made by hand and only passed through Init has no bundles loaded, unlike the
        // one Start sets up.
        AssetBundleManager fresh = new GameObject("Loader").AddComponent<AssetBundleManager>();
        fresh.Init();
        Assert.Null(fresh.LoadAsset<AudioClip>(AssetBundleNames.sounds, "effect_pop"));
        Assert.Contains("[error] There is no asset with name \"effect_pop\" in loadedAssetBundle sounds", TestGame.Lines);
        Assert.Null(fresh.LoadAssetAsync<AudioClip>(AssetBundleNames.sounds, "effect_pop"));
        Assert.Null(fresh.LoadLevelAsync(AssetBundleNames.sounds, "Menu"));
        Assert.Contains("[error] There is no AssetBundle with name \"sounds", TestGame.Lines);
        fresh.LoadAssetBundle(AssetBundleNames.sounds);
        Assert.Equal("effect_pop", fresh.LoadAsset<AudioClip>(AssetBundleNames.sounds, "effect_pop").name);
    }
}
