using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View references for one ball skin entry: color, face, lock and its button.
/// </summary>
public class BallSkin : MonoBehaviour
{
    /// <summary>
    /// 球的颜色
    /// </summary>
    public Image m_BallColor;

    /// <summary>
    /// 球的表情
    /// </summary>
    public Image m_Face;

    /// <summary>
    /// 锁
    /// </summary>
    public Image m_Lock;

    public Button m_Button;
}
