/*
 * Holds a loaded AssetBundle so the manager can keep it by bundle name.
 */
using UnityEngine;

public class LoadedAssetBundle
{
    #region property
    public AssetBundle m_AssetBundle
    {
        get;
        private set;
    }
    #endregion

    #region function
    public LoadedAssetBundle(AssetBundle AssetBundle)
    {
        m_AssetBundle = AssetBundle;
    }
    #endregion
}
