/*
 * Shows the end-of-round results screen. It reads the scores from whichever mode window is still
 * active (happy or match), closes that window, and pays the local player a share of the round's
 * coin pool. It then saves the new coin total and animates the ranking, the win or lose word and
 * the coin gain. Init must run before OnOpen, because it builds the per-letter words and the two
 * reusable sequences that OnOpen replays. The buttons return to the start window, replay the last
 * mode, or capture a screenshot for sharing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Result : WindowBase
{
    public Image m_ShareImage;
    public Text[] m_ShareTexts;
    public Text[] m_ResultTexts;
    public Text m_GetText;            //获得的硬币文本
    public Text m_GetFloatText;    //增加的分数飘字
    public RectTransform[] m_ResultParent;
    public RectTransform[] m_ResultItemTrans;   //结算分数Item
    public RectTransform m_GetTrans;   //获得的硬币文本

    public GameObject m_ResultTextPrefab;
    public GameObject m_ButtonPanel;
    public Color[] m_ResultColors;    //0是"胜利"文字的颜色,1是"失败"文字的颜色

    /// <summary>
    /// Built once in Init with auto-kill off and paused, so each opening can restart one sequence
    /// and rewind the other.
    /// </summary>
    private Sequence[] m_ResultTweeners;
    /// <summary>
    /// Stays -1 until OnOpen finds an active mode window, and Btn_Restart treats any non-match
    /// value, including -1, as happy mode.
    /// </summary>
    private int m_GameMode = -1;

    public override void Init(WindowName windowName)
    {
        base.Init(windowName);
        m_ShareTexts[0].text = LanguageManager.Instance.GetLanguage(LanguageID.TxtMerge);
        m_ShareTexts[1].text = LanguageManager.Instance.GetLanguage(LanguageID.TxtEmojiBalls);
        m_ResultTweeners = new Sequence[2] { DOTween.Sequence().SetAutoKill(false).Pause(), DOTween.Sequence().SetAutoKill(false).Pause() };

        string[] resultLanguages = new string[2] { LanguageManager.Instance.GetLanguage(LanguageID.TxtVictory), LanguageManager.Instance.GetLanguage(LanguageID.TxtLose) };
        // A throwaway Text used only to measure each whole word's preferred width, and destroyed
        // after the loop.
        RectTransform textTemp = Instantiate(m_ResultTextPrefab).GetComponent<RectTransform>();
        textTemp.SetParent(m_ResultParent[0], false);
        Text text = textTemp.GetComponent<Text>();

        float anchoredPosX = 0f;
        for (int i = 0; i < resultLanguages.Length; i++)
        {
            text.text = resultLanguages[i];
            // Sizes the parent to the whole word's width so that the letters, placed one after
            // another from x=0, fit inside it.
            m_ResultParent[i].sizeDelta = new Vector2(text.preferredWidth, m_ResultParent[i].sizeDelta.y);
            for (int j = 0; j < resultLanguages[i].Length; j++)
            {
                RectTransform rectTransformTemp = Instantiate(m_ResultTextPrefab).GetComponent<RectTransform>();
                rectTransformTemp.SetParent(m_ResultParent[i], false);
                Text textTemp1 = rectTransformTemp.GetComponent<Text>();
                textTemp1.text = resultLanguages[i][j].ToString();
                textTemp1.color = m_ResultColors[i];
                rectTransformTemp.sizeDelta = new Vector2(textTemp1.preferredWidth, 0f);
                rectTransformTemp.anchoredPosition = new Vector2(anchoredPosX, 0f);
                // Letters are laid out left to right by their own widths; for example, widths 40,
                // 30 and 50 give x positions 0, 40 and 70.
                anchoredPosX += rectTransformTemp.sizeDelta.x;

                // Each letter drops in from y=850 over 0.4 s, starting 0.2 s after the previous
                // one. A three-letter word starts its letters at 0, 0.2 and 0.4 s and ends at 0.8
                // s.
                m_ResultTweeners[i].Insert(j * 0.2f, rectTransformTemp.DOAnchorPosY(850f, 0.4f).From().SetEase(Ease.OutBack));
            }
            anchoredPosX = 0f;
        }
        Destroy(textTemp.gameObject);
    }

    public override void OnOpen()
    {
        base.OnOpen();

        // Shows the balance before the reward is added, and the DOText tween later counts up from
        // this value to the new total.
        m_GetText.text = GameManager.m_CoinNum.ToString();

        Window_Start window_Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
        List<PlayerBase> playerBases = new List<PlayerBase>();
        float totalScore = 0f;  //总分数
        float totalCoin = 0f;   //总硬币数
        float selfScore = 0f;  //玩家的分数

        Window_HappyMode windowHappyMode = WindowManager.Instance.GetWindow<Window_HappyMode>(WindowName.Window_HappyMode);
        Window_MatchMode windowMatchMode = WindowManager.Instance.GetWindow<Window_MatchMode>(WindowName.Window_MatchMode);
        // The mode is detected by which mode window is still active. That window is closed here,
        // but its player array is still read below.
        if (windowHappyMode != null && windowHappyMode.gameObject.activeInHierarchy)
        {
            m_GameMode = (int)GameManager.GameMode.Happy;
            windowHappyMode.ClearAll();
            windowHappyMode.OnClose();
            for (int i = 0; i < windowHappyMode.m_NowPlayers.Length; i++)
            {
                playerBases.Add(windowHappyMode.m_NowPlayers[i]);
                totalScore += windowHappyMode.m_NowPlayers[i].m_Score;
            }
            // The happy-mode pool scales with the saved happy-time index plus one, so index 0
            // gives the base rate and index 2 triples it.
            totalCoin = playerBases.Count * AppConst.HappyModeCoin * (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyHappyTimeIndex).ToInt() + 1);
            selfScore = windowHappyMode.m_NowPlayers[0].m_Score;
        }
        else if (windowMatchMode != null && windowMatchMode.gameObject.activeInHierarchy)
        {
            m_GameMode = (int)GameManager.GameMode.Match;
            windowMatchMode.ClearAll();
            windowMatchMode.OnClose();
            for (int i = 0; i < windowMatchMode.m_NowPlayers.Length; i++)
            {
                playerBases.Add(windowMatchMode.m_NowPlayers[i]);
                totalScore += windowMatchMode.m_NowPlayers[i].m_Score;
            }
            totalCoin = playerBases.Count * AppConst.MatchModeCoin;
            selfScore = windowMatchMode.m_NowPlayers[0].m_Score;
        }
        else
        {
            // With no active mode window, nothing is scored, saved or animated, and m_GameMode
            // keeps its previous value.
            return;
        }

        // Splits the pool by score share and floors the result; for example, a pool of 40 with a
        // score of 30 out of 120 gives floor(40 × 0.25) = 10. A zero total pays nothing instead of
        // dividing by zero. Element 0 of m_NowPlayers is taken as the local player.
        int reward = totalScore > 0f ? Mathf.FloorToInt(totalCoin * (selfScore /totalScore)) : 0;

        GameManager.m_CoinNum = GameManager.m_CoinNum + reward;
        //存储已经获得的硬币
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCoins, GameManager.m_CoinNum.ToString());

        //降序
        playerBases.Sort((x, y) =>
        {
            // Comparer sorts ascending (the highest score ends last); equal scores keep seat order
            // from the top, so a tie puts the lower player index, and so the local player, higher.
            if (x.m_Score != y.m_Score)
            {
                return x.m_Score.CompareTo(y.m_Score);
            }

            return y.m_PlayerIndex.CompareTo(x.m_PlayerIndex);
        });
        for (int i = 0; i < playerBases.Count; i++)
        {
            // Reads the ascending list from its end so that row 0 shows the top score, which means
            // m_ResultTexts needs at least one row per player.
            int j = playerBases.Count - i - 1;
            m_ResultTexts[i].text = string.Format("{0}pt.{1}", playerBases[j].m_Score, playerBases[j].m_PlayerName);
            m_ResultTexts[i].color = playerBases[j].m_PlayerColor;
        }

        // The last entry is the winner, and the tie rule above gives the local player (index 0)
        // any tie for first place.
        if (playerBases[playerBases.Count - 1].m_PlayerIndex == 0)
        {
            m_ResultTweeners[0].Restart(true, -1f);
            // Rewinding the unused word puts its letters back at their starting offset, so a word
            // from an earlier opening does not stay on screen.
            m_ResultTweeners[1].Rewind(true);

            SoundManager.Instance.PlayEffect(SoundName.effect_success);
        }
        else
        {
            m_ResultTweeners[1].Restart(true, -1f);
            m_ResultTweeners[0].Rewind(true);

            SoundManager.Instance.PlayEffect(SoundName.effect_failed);
        }

        for (int i = 0; i < m_ResultItemTrans.Length; i++)
        {
            m_ResultItemTrans[i].gameObject.SetActive(true);
        }

        // Rows beyond the player count are hidden again after the loop above re-enables any rows
        // that a previous opening hid.
        for (int i = playerBases.Count; i < m_ResultItemTrans.Length; i++)
        {
            m_ResultItemTrans[i].gameObject.SetActive(false);
        }

        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < m_ResultItemTrans.Length; i++)
        {
            // Every row, hidden or not, slides in from y=850 over 0.5 s, with each row starting
            // 0.3 s after the one before.
            sequence.Insert(i * 0.3f, m_ResultItemTrans[i].DOAnchorPosY(850f, 0.5f).SetEase(Ease.OutBack).From());
        }

        // After the rows, the coin panel slides in from (250, 250). The callback then slides the
        // "+reward" text in from x=-110, fades it from opaque back to its own alpha after 0.5 s,
        // and rolls the coin text up to the new total over 2 s.
        sequence.Append(m_GetTrans.DOAnchorPos(new Vector2(250f, 250f), 0.5f).From().SetEase(Ease.OutBack)).
            AppendCallback(() => { m_GetFloatText.text = "+" + reward; m_GetFloatText.rectTransform.DOAnchorPosX(-110f, 1f).From(); m_GetFloatText.DOFade(1f, 0.5f).SetDelay(0.5f).From();
            m_GetText.DOText(GameManager.m_CoinNum.ToString(), 2f, false, ScrambleMode.Numerals);
            SoundManager.Instance.PlayEffect(SoundName.effect_getCoins);
        });

        window_Start.RefreshCorners(false);
        AdManager.Instance.ShowBannerMed();
    }

    public override void OnClose()
    {
        base.OnClose();
        AdManager.Instance.HideBannerMed();
        SoundManager.Instance.StopEffect();
    }


    //回首页
    public void Btn_Home()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        OnClose();
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    //再玩一次
    public void Btn_Restart()
    {
        OnClose();
        Window_Start window_Start = WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        if (m_GameMode == (int)GameManager.GameMode.Match)
        {
            window_Start.Btn_MatchMode();
        }
        else
        {
            window_Start.Btn_HappyMode();
        }
    }

    //分享
    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        //分享图片.分享文本
        m_ButtonPanel.SetActive(false);
        // Shows the share overlay and, with the next lines, hides the buttons and banner so the
        // capture contains only the results.
        m_ShareImage.enabled = m_ShareTexts[0].enabled = m_ShareTexts[1].enabled = true;
        AdManager.Instance.HideBannerMed();
        // Waits one frame so the changed UI is drawn before the screenshot is requested.
        CoroutineManager.Instance.DelayFrame(() =>
        {
            ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
            // Waits one more frame before restoring the buttons and hiding the overlay, so the
            // screen stays as arranged until the capture is taken; Share runs only after that.
            CoroutineManager.Instance.DelayFrame(() =>
            {
                m_ButtonPanel.SetActive(true);
                m_ShareImage.enabled = m_ShareTexts[0].enabled = m_ShareTexts[1].enabled = false;
                MyUtility.Share();
                AdManager.Instance.ShowBannerMed();
            });
        });
    }
}
