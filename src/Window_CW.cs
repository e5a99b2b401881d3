/*
 * Confirmation dialog with a yes button and an optional no button. Each Show method sets the text
 * and picks the one- or two-button layout, which also clears both callbacks, then may assign a yes
 * action. The button handlers close the dialog, run the stored callback if there is one, then play
 * a click sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_CW : WindowBase
{
    public Text m_CWContent;
    public GameObject m_BtnNoGo;
    private Action m_YesCallback;
    /// <summary>
    /// Cleared by OpenCWOk and OpenCWYesNo, so a caller that sets it must do so after calling a
    /// Show method.
    /// </summary>
    internal Action m_NoCallback;
    public void Btn_CWYes()
    {
        OnClose();
        if (m_YesCallback != null)
        {
            m_YesCallback();
        }
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
    }

    public void Btn_CWNo()
    {
        OnClose();
        if (m_NoCallback != null)
        {
            m_NoCallback();
        }
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
    }

    private void OpenCWOk()
    {
        m_BtnNoGo.SetActive(false);
        m_YesCallback = m_NoCallback = null;
    }

    private void OpenCWYesNo()
    {
        m_BtnNoGo.SetActive(true);
        m_YesCallback = m_NoCallback = null;
    }

    public void ShowWatchAd()
    {
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtWatchAD).Replace("[num]", AppConst.WatchAdGetCoin.ToString());
        OpenCWYesNo();
        m_YesCallback = () =>
         {
             // The flag is saved as soon as the user agrees, before the ad is requested.
             GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyWatchedAD, true.ToString());
             AdManager.Instance.ShowRewardAd(() =>
             {
                 WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).WatchAdReward();
             });
         };
    }

    public void ShowLackAD()
    {
        OpenCWOk();
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtLackAD);
    }

    public void ShowAppraise()
    {
        OpenCWYesNo();
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtAppraise);
        m_YesCallback = () =>
         {
             Application.OpenURL(AppConst.LikeUrl);
             GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyAppraise, true.ToString());
             // The reward is granted 3 s after the link opens, whatever happens on the page.
             CoroutineManager.Instance.DelayTime(3f, () =>
             {
                 WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).WatchAdReward();
             });
         };
    }

}
