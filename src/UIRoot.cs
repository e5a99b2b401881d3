/*
 * Sets up the root UI canvas: Init stores the static Instance, fits the listed panels to the
 * screen's aspect ratio and prepares two reusable tweens. ShowFloat replays a message that rises
 * and fades, and ShowLoading shows a spinner for one or two turns before running a callback and
 * hiding it. Init must run first, because Instance and both tweens are set only there.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }
    public Image[] m_Loadings;
    public Text m_FloatText;
    public RectTransform[] m_FullScreenTrans;
    public RectTransform[] m_FullScreenScaleTrans;
    public RectTransform[] m_WindowPanels;

    public Vector2 m_FullScreenScale { get; private set; }
    public Vector2 m_FullScreenSize { get; private set; }
    public Vector2 m_RealScreenSize { get; private set; }

    private Sequence m_FloatTweener;
    private Tweener m_LoadIconTweener;

    public void Init()
    {
        Instance = this;
        SetShrink();
        for (int i = 0; i < m_FullScreenTrans.Length; i++)
        {
            m_FullScreenTrans[i].sizeDelta = m_FullScreenSize;
        }
        for (int i = 0; i < m_FullScreenScaleTrans.Length; i++)
        {
            m_FullScreenScaleTrans[i].localScale = m_FullScreenScale;
        }
        // Text moves up to y 200 over 2 s and fades during the second second; SetAutoKill(false)
        // keeps the sequence for reuse, and Complete jumps it to its end so the text starts faded
        // out.
        m_FloatTweener = DOTween.Sequence().Append(m_FloatText.rectTransform.DOAnchorPosY(200, 2)).Insert(1, m_FloatText.DOFade(0, 1)).SetAutoKill(false);
        m_FloatTweener.Complete();
        m_LoadIconTweener = m_Loadings[1].rectTransform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetAutoKill(false).Pause();
    }

    /// <summary>
    /// 获取缩放值
    /// </summary>
    private void SetShrink()
    {
        m_RealScreenSize = new Vector2(Screen.width, Screen.height);
        CanvasScaler _canvasScaler = GetComponent<CanvasScaler>();
        float _height = m_RealScreenSize.y / _canvasScaler.referenceResolution.y;
        float _width = m_RealScreenSize.x / _canvasScaler.referenceResolution.x;
        // Fits to width when the screen is relatively taller than the reference, otherwise to
        // height, then stretches the other axis. E.g. reference 1080x1920 on a 1080x2400 screen:
        // _width 1, _height 1.25, match 0, _heightRatio 2400/1920 = 1.25, scale (1, 1.25), full
        // size 1080x2400.
        if (_height >= _width)
        {
            _canvasScaler.matchWidthOrHeight = 0;
            float _heightRatio = m_RealScreenSize.y / (_canvasScaler.referenceResolution.y * _width);
            m_FullScreenScale = new Vector2(1, _heightRatio);
            m_FullScreenSize = new Vector2(_canvasScaler.referenceResolution.x, _heightRatio * _canvasScaler.referenceResolution.y);
        }
        else
        {
            _canvasScaler.matchWidthOrHeight = 1;
            float _widthRatio = m_RealScreenSize.x / (_canvasScaler.referenceResolution.x * _height);
            m_FullScreenScale = new Vector2(_widthRatio, 1);
            m_FullScreenSize = new Vector2(_widthRatio * _canvasScaler.referenceResolution.x, _canvasScaler.referenceResolution.y);
        }
    }

    public void ShowFloat(string txt)
    {
        m_FloatText.text = txt;
        // Restart(true) replays from the start, so a new message cuts off one still showing.
        m_FloatTweener.Restart(true);
    }

    public void ShowLoading(Action callBack)
    {
        m_Loadings[0].enabled = m_Loadings[1].enabled = true;
        // Integer Random.Range excludes its upper bound, so the spinner makes 1 or 2 full turns of
        // one second each.
        m_LoadIconTweener.SetLoops(UnityEngine.Random.Range(1, 3));
        // The callback runs before HideLoading, and replaces any callback from an earlier call
        // that has not yet fired.
        m_LoadIconTweener.onComplete = () =>
        {
            callBack();
            HideLoading();
        };
        m_LoadIconTweener.Restart(true);
    }

    public void HideLoading()
    {
        m_Loadings[0].enabled = m_Loadings[1].enabled = false;
    }
}
