/*
 * Runs callbacks after one frame, after a delay in scaled or real time, or a set number of times
 * at an interval, all as coroutines on this one component. A non-empty key names a running
 * coroutine: starting another with the same key stops the old one. Each coroutine drops its key
 * when it finishes, so Remove can cancel it early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 协程管理
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager m_Instance;
    /// <summary>
    /// Added to the GameManager object on first access, like the other managers.
    /// </summary>
    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            return m_Instance;
        }
    }
    // 避免重复协程
    private Dictionary<string, Coroutine> m_CoroutineDic = new Dictionary<string, Coroutine>();
    public void Remove(string key) //关闭协程
    {
        if (m_CoroutineDic.TryGetValue(key, out Coroutine coroutine))
        {
            StopCoroutine(coroutine);
            m_CoroutineDic.Remove(key);
        }
    }
    // 重复调用方法 （间隔时间，重复次数，执行函数，标识）
    public void Repeat(float interval, int times, Action callBack, string key = null)
    {
        Coroutine coroutine = StartCoroutine(RepeatCoroutine(interval, times, callBack, key));
        // The new coroutine starts first; then any older one under the same key is stopped and
        // replaced in the dictionary.
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }

    }
    // 帧后执行 执行函数
    public void DelayFrame(Action callBack, string key = null)
    {
        Coroutine coroutine = StartCoroutine(DelayFrameCoroutine(callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }
    // 延时后执行 延时时间 执行函数 标识
    public void DelayTime(float delayTime, Action callBack, string key = null)
    {
        Coroutine coroutine = StartCoroutine(DelayTimeCoroutine(delayTime, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }
    // 延时后执行 延时时间 执行函数 标识
    public void DelayRealTime(float delayRealTime, Action callBack, string key = null)
    {
        Coroutine coroutine = StartCoroutine(DelayRealTimeCoroutine(delayRealTime, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }
    // 帧后执行协程  执行函数 标识
    private IEnumerator DelayFrameCoroutine(Action callBack, string key)
    {
        // yield return null resumes on the next frame, so the callback runs one frame later.
        yield return null;
        callBack();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }
    // 延时后执行协程 延时时间 执行函数 标识
    private IEnumerator DelayTimeCoroutine(float delayTime, Action callBack, string key)
    {
        yield return new WaitForSeconds(delayTime);
        callBack();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }
    // 延时后执行协程 延时时间 执行函数 标识
    private IEnumerator DelayRealTimeCoroutine(float delayTime, Action callBack, string key)
    {
        yield return new WaitForSecondsRealtime(delayTime);
        callBack();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }
    // 指定次数间隔执行
    private IEnumerator RepeatCoroutine(float interval, int times, Action callBack, string key)
    {
        // Each call comes after a wait, so times = 3 with interval 2 calls at about 2, 4 and 6
        // seconds; a times value of 0 or less calls nothing.
        for (int i = 0; i < times; i++)
        {
            yield return new WaitForSeconds(interval);
            callBack();
        }
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }
}
