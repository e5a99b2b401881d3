/*
 * Creates and caches UI windows by WindowName. OpenWindow loads the prefab of the same name from
 * the prefabs bundle the first time, parents it under UIRoot's first window panel, calls Init
 * once, and calls OnOpen on every open. CloseWindow and GetWindow act only on windows already
 * created, doing nothing or returning null for others.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    #region 静态实例
    private static WindowManager m_Instance;
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }
    #endregion

    private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();

    public void Init()
    {

    }

    /// <summary>
    /// 打开一个窗口
    /// </summary>
    /// <typeparam name="T">窗口类型</typeparam>
    /// <param name="windowName">窗口名称</param>
    public T OpenWindow<T>(WindowName windowName) where T : WindowBase
    {
        WindowBase _window;
        if (!m_WindowDic.TryGetValue(windowName, out _window))
        {
            GameObject _windowPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, windowName.ToString());
            _window = GameObject.Instantiate(_windowPrefab).GetComponent<WindowBase>();
            // worldPositionStays false keeps the prefab's local layout under the panel rather than
            // its world placement.
            _window.transform.SetParent(UIRoot.Instance.m_WindowPanels[0], false);
            m_WindowDic.Add(windowName, _window);
            _window.Init(windowName);
        }
        _window.OnOpen();
        // The cast throws InvalidCastException when T does not match the cached window's actual
        // type.
        return (T)_window;
    }

    /// <summary>
    /// 关闭一个窗口
    /// </summary>
    /// <param name="windowName">窗口名称</param>
    public void CloseWindow(WindowName windowName)
    {
        WindowBase _window;
        if (!m_WindowDic.TryGetValue(windowName, out _window))
        {
            return;
        }
        _window.OnClose();
    }

    /// <summary>
    /// 获取一个窗口
    /// </summary>
    /// <typeparam name="T">窗口类型</typeparam>
    /// <param name="windowName">窗口名称</param>
    public T GetWindow<T>(WindowName windowName) where T : WindowBase
    {
        WindowBase _window;
        if (!m_WindowDic.TryGetValue(windowName, out _window))
        {
            return default(T);
        }
        return (T)_window;
    }
}
