/*
 * The match-mode ball. It scores one point per merge and keeps the window's per-value lists in
 * step. During player 0's turn it can be clicked as the ball to shoot. Reaching value 10 recycles
 * the ball and ends the match through MatchFinish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class BallMatchMode : BallBase, IPointerClickHandler
{
    #region Property
    public Window_MatchMode m_Window
    {
        get;
        private set;
    }
    #endregion

    #region Method
    public void Init(Window_MatchMode window, RectTransform ballRoot)
    {
        Init();
        this.m_Window = window;

        this.m_Trans.SetParent(ballRoot, false);
    }
    public override void Trigger(BallBase ball)
    {
        m_Value++;
        m_Window.m_Players[m_PlayerIndex].AddScore(1);
        m_Window.ShowTextEffect((m_Trans.anchoredPosition + ball.GetComponent<RectTransform>().anchoredPosition) / 2, 1, m_Window.m_Players[0].m_PlayerColor);
        MyUtility.Shake(1);
        BallMatchMode ball1 = ball as BallMatchMode;
        m_Window.RecycleBall(ball1);
        // After the increment, m_Value-1 is the old value, and the partner is still in that list.
        // This ball then moves from the old value's list to the new one.
        m_Window.m_TypeBusyBalls[m_Value - 1].Remove(ball1);
        SoundManager.Instance.PlayEffect(SoundName.effect_getScore, 1);
        if (m_Value < 10)
        {
            RefreshText();
            // The color comes from the palette entry for the new value, so m_BallColors must have
            // at least 10 entries.
            RefreshColor(m_Window.m_BallColors[m_Value]);

            m_Window.m_TypeBusyBalls[m_Value - 1].Remove(this);
            m_Window.m_TypeBusyBalls[m_Value].Add(this);
        }
        else
        {
            m_Window.RecycleBall(this);
            m_Window.MatchFinish();
        }
    }

    public override void Collision(BallBase ball)
    {
        ball.RefreshFace(m_Window.m_Players[m_PlayerIndex].m_PlayerFaceIndex);
        m_Window.ShowCollisionEffect((m_Trans.anchoredPosition + ball.GetComponent<RectTransform>().anchoredPosition) / 2);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Selection works only on player 0's turn, once BallStop reports true. The arrow is placed
        // on this ball.
        if (m_Window.m_PlayTurnIndex != 0)
            return;
        if (!m_Window.BallStop())
            return;
        m_Window.m_ArrowTrans.anchoredPosition = m_Trans.anchoredPosition;
        m_Window.m_ArrowTrans.sizeDelta = new Vector2(350, 50);
        m_Window.m_PlayerSelectBall = this;
    }
    #endregion
    
}
