/*
 * Groups a graphic, its RectTransform and a DOTween tween handle for one effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class FlowEffect : MonoBehaviour
{
    public Graphic m_Graphic;
    public RectTransform m_Trans;
    public Tween m_Tweener;
}
