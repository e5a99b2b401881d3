/*
 * Sets up a happy-mode player with a name, color, score, face and window. The player's shot
 * direction is a random unit vector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerHappyMode : PlayerBase
{
    #region property

    internal float m_ShotCD;

    public Window_HappyMode m_Window
    {
        get;
        protected set;
    }

    #endregion

    #region function

    public void Init(string playerName, Color playerColor, int score, int faceid, Window_HappyMode window)
    {
        this.m_PlayerName = playerName;
        this.m_Score = score;
        this.m_PlayerFaceIndex = faceid;
        this.m_Window = window;

        m_ScoreText.color = m_PlayerColor = playerColor;
        m_ScoreText.text = score.ToString();
        // Float Random.Range includes both ends, so the first cooldown falls in [ShotCDMin, 2 ×
        // ShotCDMin].
        m_ShotCD = Random.Range(AppConst.ShotCDMin, AppConst.ShotCDMin * 2f);
    }

    /// <summary>
    /// 获取射击方向
    /// </summary>
    /// <returns></returns>
    public virtual Vector2 GetShotDirection()
    {
        return Random.insideUnitCircle.normalized;
    }

    #endregion
}
