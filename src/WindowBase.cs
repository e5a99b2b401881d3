/*
 * Base behaviour for UI windows. Init, called with the window's name, sizes or scales the listed
 * transforms to the values held by UIRoot, and for pop-ups prepares a reusable scale-in tween on
 * the child named Root. OnOpen activates the window and brings it to the front of its siblings. It
 * reloads localized text only if the language changed since the last refresh, then replays the
 * pop-up tween, so Init must run before OnOpen. OnClose only deactivates the window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面基类
/// </summary>
public class WindowBase : MonoBehaviour
{
    /// <summary>
    /// 配置属性
    /// </summary>
    /// 全屏RectTransform
    [Header("全屏尺寸RectTransform")]
    public RectTransform[] m_FullScreenSizeTrans;
    [Header("全屏缩放Transform")]
    public RectTransform[] m_FullScreenScaleTrans;
    /// <summary>
    /// 文本组
    /// </summary>
    [Header("需要多语种的文本数组")]
    public Text[] m_LnaguageTexts;
    /// <summary>
    /// 文本组的文本设置对应的string
    /// </summary>
    [Header("需要多语种的文本对应的语种ID")]
    public string[] m_LanguageTextID;

    /// <summary>
    /// 弹出窗，缩放出来的一个属性
    /// </summary>
    [Header("弹出窗")]
    public bool m_PopUp = false;

    /// <summary>
    /// 缩放tweener
    /// </summary>
    private Tweener m_OpenTweener;

    /// <summary>
    /// 当前的语种
    /// </summary>
    private int m_LanguageNow = -1;
    public WindowName m_WindowName { get; private set; }

    /// <summary>
    /// 初始化方法
    /// </summary>
    public virtual void Init(WindowName windowName)
    {
        m_WindowName = windowName;
        // 全屏尺寸遍历
        for (int i = 0; i < m_FullScreenSizeTrans.Length; i++)
        {
            m_FullScreenSizeTrans[i].sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }
        for (int i = 0; i < m_FullScreenScaleTrans.Length; i++)
        {
            m_FullScreenScaleTrans[i].localScale = UIRoot.Instance.m_FullScreenScale;
        }

        if (m_PopUp)
        {
            Transform root = transform.Find("Root");
            root.localScale = Vector3.zero;
            // SetAutoKill(false) keeps the finished tween alive so OnOpen can restart it each
            // time, and Pause stops it from playing when it is created.
            m_OpenTweener = root.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).SetAutoKill(false).Pause();
        }
    }

    /// <summary>
    /// 打开方法
    /// </summary>
    public virtual void OnOpen()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        transform.SetAsLastSibling();

        // 切换了语种
        if (m_LanguageNow != LanguageManager.Instance.m_LanguageNow)
        {
            RefreshLanguage();
        }

        // 弹出窗
        if (m_PopUp)
        {
            // Plays again from the zero scale set in Init. The tween exists only if m_PopUp was
            // true during Init.
            m_OpenTweener.Restart(true, -1);
        }
    }
    /// <summary>
    /// 关闭方法
    /// </summary>
    public virtual void OnClose()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 刷新语种
    /// </summary>
    public virtual void RefreshLanguage()
    {
        // The loop follows the ID array, so m_LnaguageTexts needs at least as many entries as
        // m_LanguageTextID.
        for (int i = 0; i < m_LanguageTextID.Length; i++)
        {
            m_LnaguageTexts[i].text = LanguageManager.Instance.GetLanguage(m_LanguageTextID[i]);
        }
        // Storing the current language lets OnOpen skip the refresh until it changes. The initial
        // -1 makes the first OnOpen refresh.
        m_LanguageNow = LanguageManager.Instance.m_LanguageNow;
    }

    /// <summary>
    /// 点击方法
    /// </summary>
    public virtual void Btn_CloseWindow()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        OnClose();
    }
}
