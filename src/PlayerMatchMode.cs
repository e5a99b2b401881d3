/*
 * Sets a match-mode player's name, score, face index, color and owning window, and shows the score
 * in that color.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMatchMode : PlayerBase
{ 
    public Window_MatchMode m_Window { get; protected set; }
    public  void Init(string playerName, Color playerColor, int score, int faceid, Window_MatchMode window)
    {
        m_PlayerName = playerName;
        m_Score = score;
        m_PlayerFaceIndex = faceid;
        m_Window = window;
        m_ScoreText.color = m_PlayerColor = playerColor;
        m_ScoreText.text = score.ToString();
    }
}
