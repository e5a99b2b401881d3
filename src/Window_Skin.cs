/*
 * Lets the player choose a face for their ball and buy locked faces with coins. Init builds one
 * entry per face plus a leading no-face entry at index 0, then unlocks the entries listed in the
 * saved semicolon-separated string. OnOpen slides the panel in, tints every preview with the saved
 * ball colour and shows the saved face. Purchases and selections write the face index, coins and
 * unlock list back through GameDataManager. Closing plays the slide backwards, and the window
 * closes once the rewind completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Skin : WindowBase
{
    public Image[] m_Colors;

    public Image m_Face;  //脸部

    public RectTransform m_Root;
    public RectTransform m_FaceLayout;
    public RectTransform m_TrailLayout;

    public GameObject m_BallSkinPrefab;
    
    /// <summary>
    /// Index 0 is the no-face entry, and index i uses sprite "Face"+i up to AppConst.FaceCount.
    /// </summary>
    private BallSkin[] m_FaceSkins;   //脸部皮肤列表

    private Tweener m_Tweener;

    public override void Init(WindowName windowName)
    {
        base.Init(windowName);

        // Slides the panel up from y=-1000 over 0.5 s. The tween is kept alive and paused so it
        // can play both ways, and reaching its start again on rewind closes the window.
        m_Tweener = m_Root.DOAnchorPosY(-1000, 0.5f).
            From().SetAutoKill(false).Pause().
            OnRewind(delegate { OnClose(); });

        //皮肤
        m_FaceSkins = new BallSkin[AppConst.FaceCount + 1];      //要算上无表情
        for (int i = 0; i < m_FaceSkins.Length; i++)
        {
            RectTransform rectTransformTemp = Instantiate(m_BallSkinPrefab).GetComponent<RectTransform>();
            rectTransformTemp.SetParent(m_FaceLayout, false);
            BallSkin ballSkin = rectTransformTemp.GetComponent<BallSkin>();
            m_FaceSkins[i] = ballSkin;
            // Copies the loop variable so that each button's listener selects its own face rather
            // than the final value of i.
            var index = i;
            ballSkin.m_Button.onClick.AddListener(() =>
            {
                //获取皮肤
                Btn_FaceClick(index);
            });
            ballSkin.m_Face.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Face" + i);
        }

        //显示已经解锁的
        string[] unlockFaces = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyUnlockFace, "0").Split(';');
        for (int i = 0; i < unlockFaces.Length; i++)
        {
            m_FaceSkins[int.Parse(unlockFaces[i])].m_Lock.enabled = false;
        }
        // The no-face entry keeps its loaded sprite but hides it.
        m_FaceSkins[0].m_Face.enabled = false;
    }

    public override void OnOpen()
    {
        base.OnOpen();

        m_Tweener.PlayForward();

        Window_Start window_Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
        // The saved colour index selects from Window_Start's ball colours, so the previews match
        // the player's ball.
        Color color = window_Start.m_BallColors[GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerColorIndex).ToInt()];
        
        for (int i = 0; i < m_FaceSkins.Length; i++)
        {
            m_FaceSkins[i].m_BallColor.color = color;
        }

        for (int i = 0; i < m_Colors.Length; i++)
        {
            m_Colors[i].color = color;
        }

        int faceIndex = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerFaceIndex).ToInt();
        RefreshFace(faceIndex);
    }

    private void RefreshFace(int faceIndex)
    {
        //右上角名字界面上的头像和眼睛也做一个切换
        if (faceIndex == 0)  //这是无表情,无表情的话存档为0
        {
            // A saved index of 0 means no face, so the image is hidden rather than given a sprite.
            m_Face.enabled = false;
        }
        else
        {
            m_Face.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Face" + faceIndex);
            m_Face.enabled = true;
        }
    }

    public override void Btn_CloseWindow()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // Playing backwards ends at the rewind callback set in Init, which closes the window.
        m_Tweener.PlayBackwards();
    }

    //脸部Toggle
    public void Btn_FaceClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        m_FaceLayout.gameObject.SetActive(true);
        m_TrailLayout.gameObject.SetActive(false);
    }

    //拖尾Toggle
    public void Btn_TrailClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        m_FaceLayout.gameObject.SetActive(false);
        m_TrailLayout.gameObject.SetActive(true);
    }

    //脸部
    public void Btn_FaceClick(int i)   //0表示无表情
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // The lock icon's enabled flag serves as the in-memory unlock state for each face.
        if (m_FaceSkins[i].m_Lock.enabled)     //未解锁
        {
            if (GameManager.m_CoinNum >= AppConst.UnlockFaceCoin)
            {
                GameManager.m_CoinNum = GameManager.m_CoinNum - AppConst.UnlockFaceCoin;

                //解锁皮肤的存档
                string originFaces = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyUnlockFace, "0");
                // Appends the new index to the saved list; for example, "0;3" becomes "0;3;5" when
                // face 5 is bought.
                string newFaces = originFaces + ";" + i;
                GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyUnlockFace, newFaces);

                //用户硬币的存档
                GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCoins, GameManager.m_CoinNum.ToString());

                // A bought face is also selected and saved immediately.
                GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerFaceIndex, i.ToString());
                RefreshFace(i);

                m_FaceSkins[i].m_Lock.enabled = false;

                Window_Start window_Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
                window_Start.RefreshCorners(false);

                SoundManager.Instance.PlayEffect(SoundName.effect_purchase);
                MyUtility.Shake(1);
            }
            else
            {
                // Without enough coins, this shows a float message with "[num]" replaced by the
                // price and changes nothing else.
                UIRoot.Instance.ShowFloat(LanguageManager.Instance.GetLanguage(LanguageID.TxtUnlockLackCoin).Replace("[num]", AppConst.UnlockFaceCoin.ToString()));
            }
        }
        else   //直接切换
        {
            // An already unlocked face is selected and saved without any charge.
            RefreshFace(i);
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerFaceIndex, i.ToString());
        }
    }
}
