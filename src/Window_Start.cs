/*
 * Main menu window. Init loads the saved player name, ball colour, player count and happy-mode
 * time into its controls, then builds the corner slide-in, the looping title wave and the fold-out
 * sequences for two toggle groups. The input and toggle callbacks save each change straight back
 * through GameDataManager. The mode buttons pick names and colours, open the game window and close
 * this one; match mode also deducts coins. Other buttons switch sound and vibration, run rewarded
 * ads, purchases and restore, and every second game start shows an interstitial.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面—主界面
/// </summary>
public class Window_Start : WindowBase
{
    /// <summary>
    /// Index 0 is background music, 1 is effects and 2 is vibration. An enabled icon means that
    /// setting is off.
    /// </summary>
    [Header("开关图标")]
    public Image[] m_CloseIcons;
    /// <summary>
    /// Index 0 shows the coin count and index 1 the remove-ad caption. RefreshCorners fills both.
    /// </summary>
    [Header("左上角和右上角的文本")]
    public Text[] m_CornerTexts;
    [Header("匹配模式文本")]
    public Text m_MatchModeText;

    /// <summary>
    /// Toggle index i is saved as the colour index and later selects m_BallColors[i], so the two
    /// arrays must line up.
    /// </summary>
    [Header("小球颜色toogle组")]
    public Toggle[] m_ColorToogles;
    /// <summary>
    /// The selected index is saved and later used to look up AppConst.PlayerCount. Init's slide
    /// sequence animates the first three entries.
    /// </summary>
    [Header("小球数量toogle组")]
    public Toggle[] m_PlayerToogles;
    /// <summary>
    /// Saved as an index. Init's slide sequence animates the first three entries.
    /// </summary>
    [Header("欢乐模式时间toogle组")]
    public Toggle[] m_TimeToggles;

    [Header("自己的名字")]
    public InputField m_NameInput;
    [Header("标题prefab")]
    public GameObject m_TitleTextPrefab;

    /// <summary>
    /// Init hides entries 0 and 1 on every platform.
    /// </summary>
    [Header("安卓下不显示的按钮")]
    public GameObject[] m_AndroidHideGos;

    /// <summary>
    /// Entries 0 and 1 slide in from the corners. Entry 1 carries the remove-ad button and is
    /// hidden once ads are removed.
    /// </summary>
    [Header("四角")]
    public RectTransform[] m_CornerTrans;
    /// <summary>
    /// Entry i holds the per-letter copies of title line i. Only entry 0 is used, because there is
    /// a single title line.
    /// </summary>
    [Header("标题文本")]
    public RectTransform[] m_TitleTextParent;

    /// <summary>
    /// GetPlayerColors draws from the first ten entries, so at least ten colours are required.
    /// </summary>
    [Header("体色数组")]
    public Color[] m_BallColors;

    private Sequence m_TitleTweener;
    private Sequence m_CornerTweener;
    /// <summary>
    /// 角色数量动画
    /// </summary>
    private Sequence m_PlayerCountTweener;
    /// <summary>
    /// 欢乐模式时间动画
    /// </summary>
    private Sequence m_TimeTweener;


    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init(WindowName windowName)
    {
        // Sets the window name, applies the full-screen sizes and prepares any pop-up tween before
        // the menu-specific setup.
        base.Init(windowName);

        m_AndroidHideGos[0].SetActive(false);
        m_AndroidHideGos[1].SetActive(false);

        // 匹配模式
        m_MatchModeText.text = LanguageManager.Instance.GetLanguage(LanguageID.BtnMatchMode).Replace("[num]", AppConst.MatchModeCoin.ToString());

        // 去除移除广告按钮
        if (GameManager.m_RemoveAd)
        {
            // Hides the whole top-right corner, including the remove-ad caption.
            m_CornerTrans[1].gameObject.SetActive(false);
        }

        // 开关
        if(SoundManager.Instance.m_ASBGM.volume == 0)
        {
            // Init only enables icons for settings that are off. It never disables them.
            m_CloseIcons[0].enabled = true;
        }
        if(SoundManager.Instance.m_ASEffect.volume == 0)
        {
            m_CloseIcons[1].enabled = true;
        }
        if(!GameManager.m_IsShake)
        {
            m_CloseIcons[2].enabled = true;
        }

        // 同名
        m_NameInput.text = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerName);
        // An empty saved name is replaced by a default and saved, so later reads, including
        // GetPlayerNames, get a value.
        if (string.IsNullOrEmpty(m_NameInput.text))
        {
            m_NameInput.text = "Your Name";
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerName, m_NameInput.text);
        }

        // 拷贝颜色
        int playerColorIndex = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerColorIndex).ToInt();
        // The saved value must parse to an index within m_ColorToogles. ColorChanged writes it.
        m_ColorToogles[playerColorIndex].isOn = true;

        // 拷贝角色数量
        int playerCountIndex = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCountIndex, "0").ToInt();
        // The count and time reads default to "0", so the first toggle is selected when nothing
        // has been saved.
        m_PlayerToogles[playerCountIndex].isOn = true;

        // 欢乐模式时间
        int happyTimeIndex = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyHappyTimeIndex, "0").ToInt();
        m_TimeToggles[happyTimeIndex].isOn = true;

        // 刷新四角的数值
        RefreshCorners();

        // 角色数量动画
        m_PlayerCountTweener = DOTween.Sequence().SetAutoKill(false).Pause()
            .Insert(0f, m_PlayerToogles[0].GetComponent<RectTransform>().DOAnchorPos(new Vector2(220, -50), 0.15f).From())
            .Insert(0f, m_PlayerToogles[1].GetComponent<RectTransform>().DOAnchorPos(new Vector2(220, -50), 0.3f).From())
            .Insert(0f, m_PlayerToogles[2].GetComponent<RectTransform>().DOAnchorPos(new Vector2(220, -50), 0.3f).From());

        // 欢乐模式时间
        m_TimeTweener = DOTween.Sequence().SetAutoKill(false).Pause()
            .Insert(0f, m_TimeToggles[0].GetComponent<RectTransform>().DOAnchorPos(new Vector2(-220f, -175), 0.15f).From())
            .Insert(0f, m_TimeToggles[1].GetComponent<RectTransform>().DOAnchorPos(new Vector2(-220f, -175f), 0.3f).From())
            .Insert(0f, m_TimeToggles[2].GetComponent<RectTransform>().DOAnchorPos(new Vector2(-220f, -175f), 0.3f).From());

        // 四角的动画
        m_CornerTweener = DOTween.Sequence().SetAutoKill(false)
            .Insert(0f, m_CornerTrans[0].DOAnchorPos(new Vector2(-250, 250), 1).From().SetEase(Ease.OutBack))
            .Insert(0f, m_CornerTrans[1].DOAnchorPos(new Vector2(250, 250), 1).From().SetEase(Ease.OutBack));

        // 标题动画
        m_TitleTweener = DOTween.Sequence().SetAutoKill(false).SetLoops(-1, LoopType.Restart);

        // 语言
        string[] titles = new string[]
        {
            LanguageManager.Instance.GetLanguage(LanguageID.TxtEmojiBalls)
        };

        // The title is built in two steps. A temporary Text measures the whole string to size the
        // parent. Then one Text per character is placed side by side, and each gets a bounce that
        // starts 0.15 s after the previous one.
        Sequence[] titlesTweener = new Sequence[titles.Length];
        // 测试字符
        RectTransform letter = Instantiate(m_TitleTextPrefab).GetComponent<RectTransform>();
        // Passing false keeps the prefab's local layout instead of preserving its world position.
        letter.SetParent(m_TitleTextParent[0], false);
        Text letterText = letter.GetComponent<Text>();
        // 放大
        letterText.fontSize = m_TitleTextPrefab.GetComponent<Text>().fontSize = 140;

        // Running x offset for the next letter inside the parent. Each letter advances it by its
        // own preferred width.
        float posX = 0;
        for (int i = 0; i < titles.Length; i++)
        {
            // 行动画
            titlesTweener[i] = DOTween.Sequence().SetAutoKill(false).Pause();

            // 战局字符依次播放
            letterText.text = titles[i];
            // The parent takes the full string's preferred width at the 140 font size set above
            // and keeps its own height.
            m_TitleTextParent[i].sizeDelta = new Vector2(letterText.preferredWidth, m_TitleTextParent[i].sizeDelta.y);
            // 拆分字符
            for (int j = 0; j < titles[i].Length; j++)
            {
                RectTransform letterPart = Instantiate(m_TitleTextPrefab).GetComponent<RectTransform>();
                letterPart.SetParent(m_TitleTextParent[i], false);
                Text letterPartText = letterPart.GetComponent<Text>();

                letterPartText.text = titles[i][j].ToString();
                // Each letter is as wide as its character's preferred width, so letters sit edge
                // to edge. For example, widths 60 and 80 place the second letter at x 60 and the
                // third at x 140.
                letterPart.sizeDelta = new Vector2(letterPartText.preferredWidth, 0);
                letterPart.anchoredPosition = new Vector2(posX, 0);
                // After the offset advances, each letter gets a dip starting at j*0.15 s: down to
                // y -75 in 0.3 s and back (two Yoyo loops). The third letter, j = 2, therefore
                // starts at 0.3 s and ends at 0.9 s.
                posX += letterPart.sizeDelta.x;

                // 文字动画
                titlesTweener[i].Insert(j * .15f, letterPart.DOAnchorPosY(-75, 0.3f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo));
            }
        }

        // 删除测试字符
        Destroy(letter.gameObject);

        // 叠加行动画到全局
        for (int i = 0; i < titlesTweener.Length; i++)
        {
            // Each line's sequence is nested at time 0, so all lines wave together under the
            // looping parent.
            m_TitleTweener.Insert(0f, titlesTweener[i]);
        }
        // Adds a 1 s pause after the last letter lands, before the infinite Restart loop begins
        // the wave again.
        m_TitleTweener.AppendInterval(1f);

    }

    /// <summary>
    /// 打开
    /// </summary>
    public override void OnOpen()
    {
        // The base call activates the window and refreshes its text before the title and corner
        // animations restart from the beginning.
        base.OnOpen();
        // 标题动画
        m_TitleTweener.Restart(true, -1);
        // 四角动画
        m_CornerTweener.Restart(true, -1);
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public override void OnClose()
    {
        // Pausing stops the infinitely looping title while the window is hidden. OnOpen restarts
        // both sequences.
        base.OnClose();
        // 标题动画
        m_TitleTweener.Pause();
        // 四角动画
        m_CornerTweener.Pause();
    }

    /// <summary>
    /// 刷新四角的文本
    /// </summary>
    public void RefreshCorners(bool withAnim = false)
    {
        // 左上角
        string text = LanguageManager.Instance.GetLanguage(LanguageID.TxtCoinNum).Replace("[num]", GameManager.m_CoinNum.ToString());
        // With withAnim, DOText scrambles digits for 1 s before showing the new coin text, as
        // after a reward. Otherwise the text is set at once.
        if (withAnim)
        {
            m_CornerTexts[0].DOText(text, 1, true, ScrambleMode.Numerals);
        }
        else
        {
            m_CornerTexts[0].text = text;
        }

        // 右上角
        m_CornerTexts[1].text = LanguageManager.Instance.GetLanguage(LanguageID.BtnRemoveAd).Replace("\\n", "\n");
    }


    /// <summary>
    /// Entry 0 is the saved player name. Each other entry is column 1 of a random row from the
    /// Names table, whose keys must be the row numbers "0" to Count-1 as strings. Rows are drawn
    /// with replacement, so names can repeat, and length must be at least 1.
    /// </summary>
    public string[] GetPlayerNames(int length)
    {
        string[] playerNames = new string[length];
        Dictionary<string, string[]> data = GameDataManager.m_Dataes[DataFile.Names];
        playerNames[0] = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerName);
        for (int i = 1; i < length; i++)
        {
            playerNames[i] = data[Random.Range(0, data.Count).ToString()][1];
        }
        return playerNames;
    }

    /// <summary>
    /// Slot 0 gets the player's saved colour. The other slots get distinct random colours from the
    /// first ten m_BallColors entries, never repeating the player's, and unusedColor is one more
    /// colour from what is left. Example: with length 4 and saved index 2, three of the nine
    /// remaining indices are drawn and one of the last six becomes unusedColor. length must be at
    /// most 9 so that a colour is left over.
    /// </summary>
    public Color[] GetPlayerColors(int length, out Color unusedColor)
    {
        Color[] playerColors = new Color[length];
        int playerColorNow = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerColorIndex).ToInt();
        List<int> usedColorIndex = new List<int>();
        for (int i = 0; i < 10; i++)
        {
            usedColorIndex.Add(i);
        }
        // Removing by position works here because the list is still exactly 0..9, so each position
        // equals its index.
        usedColorIndex.RemoveAt(playerColorNow);
        playerColors[0] = m_BallColors[playerColorNow];

        for (int i = 1; i < length; i++)
        {
            var index = Random.Range(0, usedColorIndex.Count);

            playerColors[i] = m_BallColors[usedColorIndex[index]];
            // Removing the drawn position keeps later picks distinct.
            usedColorIndex.RemoveAt(index);
        }

        unusedColor = m_BallColors[usedColorIndex[Random.Range(0, usedColorIndex.Count)]];

        return playerColors;
    }



    /// <summary>
    /// 名字改变
    /// </summary>
    public void NameChanged()
    {
        // An emptied field is refilled with the last saved name instead of saving an empty one.
        if (string.IsNullOrEmpty(m_NameInput.text))
        {
            m_NameInput.text = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerName);
        }
        else
        {
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerName, m_NameInput.text);
        }
    }
    /// <summary>
    /// 颜色改变
    /// </summary>
    public void ColorChanged()
    {
        // Saves the index of each toggle that is on. If several are on, the highest index is saved
        // last and wins, and a click sounds for each one.
        for (int i = 0; i < m_ColorToogles.Length; i++)
        {
            if (m_ColorToogles[i].isOn)
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_click);
                GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerColorIndex, i.ToString());
            }
        }
    }
    /// <summary>
    /// 人数改变
    /// </summary>
    public void PlayerCountChanged()
    {
        // Same rule as ColorChanged, applied to the player-count index.
        for (int i = 0; i < m_PlayerToogles.Length; i++)
        {
            if (m_PlayerToogles[i].isOn)
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_click);
                GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCountIndex, i.ToString());
            }
        }
    }
    public void HappyTimeChanged()
    {
        // Same rule as ColorChanged, applied to the happy-mode time index.
        for (int i = 0; i < m_TimeToggles.Length; i++)
        {
            if (m_TimeToggles[i].isOn)
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_click);
                GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyHappyTimeIndex, i.ToString());
            }
        }
    }

    /// <summary>
    /// 看广告的奖励
    /// </summary>
    public void WatchAdReward()
    {
        // 获得奖励
        GameManager.m_CoinNum += AppConst.WatchAdGetCoin;
        // Saves the new total right away so the stored coins match GameManager.m_CoinNum.
        // RefreshCorners(true) then animates the new value.
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCoins, GameManager.m_CoinNum.ToString());
        SoundManager.Instance.PlayEffect(SoundName.effect_getCoins);
        RefreshCorners(true);
    }

    /// <summary>
    /// 开始匹配模式
    /// </summary>
    public void StartMatchMode()
    {
        // The saved count index selects the real player count from AppConst.PlayerCount, and that
        // count sizes the names and colours arrays.
        int playerCount = AppConst.PlayerCount[GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCountIndex).ToInt()];
        Color unusedColor;
        Color[] playerColors = GetPlayerColors(playerCount, out unusedColor);
        // Match mode receives the whole m_BallColors palette, while happy mode receives only the
        // leftover unusedColor.
        WindowManager.Instance.OpenWindow<Window_MatchMode>(WindowName.Window_MatchMode).InitGame(playerCount, GetPlayerNames(playerCount), playerColors, m_BallColors);

        // Coins are deducted after the game window opens. Btn_MatchMode checks the balance before
        // this runs.
        GameManager.m_CoinNum -= AppConst.MatchModeCoin;
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCoins, GameManager.m_CoinNum.ToString());

        // 关闭窗口
        OnClose();

    }
    /// <summary>
    /// 开始欢乐模式
    /// </summary>
    public void StartHappyMode()
    {
        // Same setup as match mode, but no coins are charged.
        int playerCount = AppConst.PlayerCount[GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCountIndex).ToInt()];
        Color unusedColor;
        Color[] playerColors = GetPlayerColors(playerCount, out unusedColor);
        WindowManager.Instance.OpenWindow<Window_HappyMode>(WindowName.Window_HappyMode).InitGame(playerCount, GetPlayerNames(playerCount), playerColors, unusedColor);
        // 关闭窗口
        OnClose();
    }


    /// <summary>
    /// 点击了匹配模式的开始按钮
    /// </summary>
    public void Btn_MatchMode()
    {
        // Nothing starts and no game is counted when coins fall short.
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // 金币不足
        if (GameManager.m_CoinNum < AppConst.MatchModeCoin)
        {
            // 提示界面
            UIRoot.Instance.ShowFloat(LanguageManager.Instance.GetLanguage(LanguageID.TxtLackCoin));
            return;
        }

        // 有网加载界面显示
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            // With no network the game starts at once. Otherwise StartMatchMode is handed to
            // ShowLoading as a callback.
            StartMatchMode();
        }
        else
        {
            UIRoot.Instance.ShowLoading(StartMatchMode);
        }

        // The counter rises for each start that passed the coin check, so an interstitial shows on
        // the 2nd, 4th, 6th start and so on.
        GameManager.m_GameTimes++;
        if(GameManager.m_GameTimes % 2 == 0)
        {
            AdManager.Instance.ShowInter();
        }
    }
    /// <summary>
    /// 点击了开始欢乐模式
    /// </summary>
    public void Btn_HappyMode()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // 有网加载界面显示
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            StartHappyMode();
        }
        else
        {
            UIRoot.Instance.ShowLoading(StartHappyMode);
        }

        // Uses the same counter as match mode, so alternating between modes still shows an ad on
        // every second start.
        GameManager.m_GameTimes++;
        if (GameManager.m_GameTimes % 2 == 0)
        {
            AdManager.Instance.ShowInter();
        }
    }

    /// <summary>
    /// 点击了背景音乐开关
    /// </summary>
    public void Btn_BGMClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // Volume is only ever set to 0 or 1 here. Any other value counts as on, and a click sets
        // it to 0.
        if(SoundManager.Instance.m_ASBGM.volume == 0)
        {
            SoundManager.Instance.m_ASBGM.volume = 1;
            m_CloseIcons[0].enabled = false;
        }
        else
        {
            SoundManager.Instance.m_ASBGM.volume = 0;
            m_CloseIcons[0].enabled = true;
        }

        // 保存音量大小
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundBGM, SoundManager.Instance.m_ASBGM.volume.ToString());
    }
    /// <summary>
    /// 点击了音效开关
    /// </summary>
    public void Btn_EffectClick()
    {
        // Unlike the other switches, the click sound plays after the new volume is set, not
        // before.
        if (SoundManager.Instance.m_ASEffect.volume == 0)
        {
            SoundManager.Instance.m_ASEffect.volume = 1;
            m_CloseIcons[1].enabled = false;
        }
        else
        {
            SoundManager.Instance.m_ASEffect.volume = 0;
            m_CloseIcons[1].enabled = true;
        }

        // 保存音量大小
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, SoundManager.Instance.m_ASEffect.volume.ToString());
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
    }
    /// <summary>
    /// 点击了振动开关
    /// </summary>
    public void Btn_ShakeClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // The flag flips, and the icon shows whenever vibration is off. The test shake that
        // follows runs under the new setting.
        if (GameManager.m_IsShake)
        {
            GameManager.m_IsShake = false;
            m_CloseIcons[2].enabled = true;
        }
        else
        {
            GameManager.m_IsShake = true;
            m_CloseIcons[2].enabled = false;
        }
        // 立马尝试一个振动
        MyUtility.Shake(2);

        // 保存是否振动
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, GameManager.m_IsShake.ToString());
    }
    
    /// <summary>
    /// 看广告
    /// </summary>
    public void Btn_WatchAD()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // Until KeyWatchedAD is true, the Window_CW watch-ad prompt opens instead. After that,
        // each click raises the count. Tracing from 0: clicks one and two save 1 and 2 and show
        // ads. From the third click on, until KeyAppraise is true, the rating prompt opens and the
        // count stays at 2.
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyWatchedAD).ToBool())
        {
            int count = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyWatchAdCount).ToInt() + 1;

            if(count >= 3 && !GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyAppraise).ToBool())
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraise();
            }
            else
            {
                GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyWatchAdCount, count.ToString());
                // The count is saved before the ad is shown. The coins are granted only inside the
                // callback.
                AdManager.Instance.ShowRewardAd(() =>
                {
                    WatchAdReward();
                });
            }

            
        }
        else
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowWatchAd();
        }
    }
    /// <summary>
    /// 移除广告
    /// </summary>
    public void Btn_RemoveAD()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // 购买
        IAPManager.Instance.BuyProduct(IAPManager.Instance.m_ProductName);
        // The caption reads Loading until RefreshCorners or other code rewrites it.
        m_CornerTexts[1].text = "Loading";
    }
    /// <summary>
    /// 恢复内购
    /// </summary>
    public void Btn_Restore()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        IAPManager.Instance.RestoreTransaction();
    }
    /// <summary>
    /// 更多游戏
    /// </summary>
    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        Application.OpenURL(AppConst.MoreGameUrl);
    }

    /// <summary>
    /// 点击了改变玩家数量
    /// </summary>
    public void Btn_ChangePlayerCount()
    {
        // The From tweens move the toggles between the shared point (220, -50) and their layout
        // positions. While the sequence is playing, a click reverses its direction. When it is
        // stopped, a completed sequence plays backward and any other plays forward.
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // 正在播放动画
        if (m_PlayerCountTweener.IsPlaying())
        {
            // 正在向后
            if (m_PlayerCountTweener.IsBackwards())
            {
                // 则向前
                m_PlayerCountTweener.PlayForward();
            }
            else
            {
                m_PlayerCountTweener.PlayBackwards();
            }
        }
        else
        {
            if (m_PlayerCountTweener.IsComplete())
            {
                m_PlayerCountTweener.PlayBackwards();
            }
            else
            {
                m_PlayerCountTweener.PlayForward();
            }
        }

    }
    /// <summary>
    /// 点击了改变时间
    /// </summary>
    public void Btn_ChangeTime()
    {
        // Same toggling logic as Btn_ChangePlayerCount, applied to the time toggles, whose shared
        // point is (-220, -175).
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // 正在播放动画
        if (m_TimeTweener.IsPlaying())
        {
            // 正在向后
            if (m_TimeTweener.IsBackwards())
            {
                // 则向前
                m_TimeTweener.PlayForward();
            }
            else
            {
                m_TimeTweener.PlayBackwards();
            }
        }
        else
        {
            if (m_TimeTweener.IsComplete())
            {
                m_TimeTweener.PlayBackwards();
            }
            else
            {
                m_TimeTweener.PlayForward();
            }
        }
    }

    /// <summary>
    /// 点击了皮肤
    /// </summary>
    public void Btn_Skin()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // The skin window opens while the menu stays open underneath.
        WindowManager.Instance.OpenWindow<Window_Skin>(WindowName.Window_Skin);
    }

}
