/*
 * Wraps asynchronous asset and scene loads as IEnumerator objects, so a coroutine can yield on
 * them. Current reports progress, and MoveNext continues until IsDone is true. Any callback runs
 * inside IsDone, so it fires only when something polls for completion.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// The type argument is discarded, so the attribute only marks the method it is placed on.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type) { }
}

/// <summary>
/// 加载异步资源基类
/// </summary>
public abstract class LoadOperationBase : IEnumerator
{
    public object Current
    {
        get
        {
            return GetProgress();
        }
    }

    /// <summary>
    /// Keeps the enumerator running until IsDone reports done, so a yielding coroutine waits for
    /// the load.
    /// </summary>
    public virtual bool MoveNext()
    {
        return !IsDone();
    }

    public virtual void Reset()
    {
    }

    public abstract bool IsDone();
    public abstract float GetProgress();
}

public abstract class LoadAssetOperationBase: LoadOperationBase
{
    public abstract T GetAsset<T>() where T : UnityEngine.Object;
}

/// <summary>
/// 异步加载资源
/// </summary>
public partial class LoadAssetOperation:LoadAssetOperationBase
{
    protected AssetBundleRequest m_Request;
    protected LoadFinishCallBack m_CallBack;

    public LoadAssetOperation(AssetBundleRequest request)
    {
        this.m_Request = request;
    }
    public LoadAssetOperation(AssetBundleRequest request, LoadFinishCallBack callBack)
    {
        this.m_Request = request;
        this.m_CallBack = callBack;
    }

    public override float GetProgress()
    {
        return m_Request.progress;
    }

    public override T GetAsset<T>()
    {
        // The `as` cast yields null when the loaded object is not a T.
        return m_Request.asset as T;
    }

    public override bool IsDone()
    {
        // Each IsDone call that finds the request done invokes the callback again. A coroutine
        // driving MoveNext stops after the first such call.
        if (m_Request.isDone)
        {
            if (m_CallBack != null)
            {
                m_CallBack(m_Request.asset);
            }
            return true;
        }
        return false;
    }
}

/// <summary>
/// 异步加载场景
/// </summary>
public class LoadLevelOperation : LoadOperationBase
{
    protected AsyncOperation m_Request;
    protected Action m_CallBack;

    public LoadLevelOperation(string levelName, LoadSceneMode loadMode,Action callBack) 
    {
        // The scene load begins here, at construction, whether or not anything yields on this
        // operation.
        this.m_Request = SceneManager.LoadSceneAsync(levelName, loadMode);
        this.m_CallBack = callBack;
    }
    public override float GetProgress()
    {
        return m_Request.progress;
    }

    public override bool IsDone()
    {
        if (m_Request.isDone)
        {
            if (m_CallBack != null)
            {
                m_CallBack();
            }
            return true;
        }
        return false;
    }
}
