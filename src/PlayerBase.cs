/*
 * Holds a player's name, score, color and face index. AddScore adds to the score and writes the
 * new total into the score label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBase : MonoBehaviour
{
    public int m_PlayerIndex;

    public string m_PlayerName
    {
        get;
        protected set;
    }

    public int m_Score
    {
        get;
        protected set;
    }

    public Color m_PlayerColor
    {
        get;
        protected set;
    }

    /// <summary>
    /// Ball faces use this index. A value of 0 or less hides the face.
    /// </summary>
    internal int m_PlayerFaceIndex;

    public Text m_ScoreText;

    public virtual void AddScore(int score)
    {
        this.m_Score += score;
        m_ScoreText.text = m_Score.ToString();
    }

    
}
