/*
 * The happy-mode ball, launched by a player's shot. It takes its owner's color and face when it
 * hits other balls. When it merges with an equal-valued ball, it scores for the owners involved
 * and recycles the partner. At value 10 it recycles itself and makes the window trigger an
 * explosion for its owner.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BallHappyMode : BallBase
{
    #region Property
    public Window_HappyMode m_Window
    {
        get;
        private set;
    }
    #endregion

    #region Method
    public void Init(Window_HappyMode window, RectTransform ballRoot)
    {
        Init();
        this.m_Window = window;

        this.m_Trans.SetParent(ballRoot, false);
    }

    public void Explosion()
    {
        this.m_RigiBody.velocity = Vector2.zero;
        // The velocity is cleared first, so the random push of up to 150 alone sets the new
        // motion.
        m_RigiBody.AddForce(Random.insideUnitCircle * 150, ForceMode2D.Force);
    }

    /// <summary>
    /// 发射
    /// </summary>
    /// <param name="playerColor">球的颜色</param>
    /// <param name="startPos">起始位置</param>
    /// <param name="direction">发射方向</param>
    public void Shot(int playerIndex, Color playerColor, Vector2 startPos, Vector2 direction, int value = 0)
    {
        // A fresh timestamp makes this ball outrank every earlier ball in the merge and collision
        // checks.
        m_Time = Time.time;
        m_Value = value;
        m_Trans.anchoredPosition = startPos;
        m_PlayerIndex = playerIndex;
        m_Triggerable = true;

        gameObject.SetActive(true);

        RefreshText();

        RectTransform trail = Instantiate(m_TrailPrefab, m_Trans.position, Quaternion.identity).GetComponent<RectTransform>();
        trail.SetParent(m_Trans);
        m_Trail = trail.GetComponent<TrailRenderer>();

        RefreshColor(playerColor);

        // playerIndex must index m_Window.m_Players, because the owner's face is read from it.
        RefreshFace(m_Window.m_Players[m_PlayerIndex].m_PlayerFaceIndex);

        m_RigiBody.AddForce(direction * 100, ForceMode2D.Force);
        m_RigiBody.AddTorque(1);

    }

    public override void Trigger(BallBase ball)
    {
        m_Value++;

        // The value rises first and then sets the score. Two balls showing "8" (value 2) become
        // value 3 and score 2^3 = 8.
        int score = (int)Mathf.Pow(2, m_Value);
        if (ball.m_PlayerIndex == -1)//绿色球碰撞
        {
            m_Window.m_Players[m_PlayerIndex].AddScore(score);
            if (m_PlayerIndex == 0)
            {
                MyUtility.Shake(1);
                m_Window.ShowTextEffect((m_Trans.anchoredPosition + ball.GetComponent<RectTransform>().anchoredPosition) / 2, score,m_Window.m_Players[0].m_PlayerColor);
            }
        }
        else
        {
            // When both balls have owners, each owner gets half, so 8 splits into 4 and 4.
            score /= 2;
            m_Window.m_Players[m_PlayerIndex].AddScore(score);
            m_Window.m_Players[ball.m_PlayerIndex].AddScore(score);
            if (m_PlayerIndex == 0 || ball.m_PlayerIndex == 0)
            {
                if (m_PlayerIndex == 0 && ball.m_PlayerIndex == 0)
                {
                    // If player 0 owns both balls, the effect shows the full amount player 0
                    // received, 4 + 4 = 8.
                    score *= 2;
                }
                MyUtility.Shake(1);
                m_Window.ShowTextEffect((m_Trans.anchoredPosition + ball.GetComponent<RectTransform>().anchoredPosition) / 2, score, m_Window.m_Players[0].m_PlayerColor);
            }
        }

        m_Window.RecycleBall(ball as BallHappyMode);

        // Value 10 would show 2^11 = 2048. Instead, the ball is recycled and an explosion is
        // raised for its owner.
        if (m_Value < 10)
        {
            RefreshText();
        }
        else
        {
            m_Window.RecycleBall(this);
            m_Window.Explosion(m_PlayerIndex);
        }

    }

    public override void Collision(BallBase ball)
    {
        ball.RefreshFace(m_Window.m_Players[m_PlayerIndex].m_PlayerFaceIndex);
        ball.RefreshColor(m_Window.m_Players[m_PlayerIndex].m_PlayerColor);

        m_Window.ShowCollisionEffect((m_Trans.anchoredPosition + ball.GetComponent<RectTransform>().anchoredPosition) / 2);
    }
    #endregion
}
