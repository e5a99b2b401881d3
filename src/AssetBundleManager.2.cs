using System;
using UnityEngine;

/// <summary>
/// 声明资源bundle文件
/// </summary>
public enum AssetBundleNames
{
    /// <summary>
    /// Members take values 0 to 4 in declaration order, so inserting one shifts later values.
    /// </summary>
    gamedatas,
    textures,
    prefabs,
    sounds,
    others
}

/// <summary>
/// 分发回调的方法声明
/// </summary>
/// <param name="asset"></param>
public delegate void LoadFinishCallBack(UnityEngine.Object asset);
