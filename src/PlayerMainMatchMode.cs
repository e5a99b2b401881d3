/*
 * Lets the player turn the aiming arrow by dragging, but only while the turn index is 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerMainMatchMode : PlayerMatchMode, IBeginDragHandler, IDragHandler
{
    private float m_Rotation;
    private bool m_Horizontal;

    public PlayerMainMatchMode() { }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (m_Window.m_PlayTurnIndex != 0)
            return;
        // Starting from the arrow's current z angle keeps a new drag from snapping the arrow.
        m_Rotation = m_Window.m_ArrowTrans.rotation.eulerAngles.z;
        SoundManager.Instance.PlayEffect(SoundName.effect_change, 1f);
        // The drag axis is fixed at the start by the larger delta: dragging right lowers the
        // angle, and dragging up raises it.
        if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
            m_Horizontal = true;
        else
            m_Horizontal = false;

    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_Window.m_PlayTurnIndex != 0)
        {
            return;
        }
           
        if (m_Horizontal)
            m_Rotation -= eventData.delta.x;
        else
            m_Rotation += eventData.delta.y;
        // The arrow shows the nearest whole degree; m_Rotation keeps the fractions, so slow moves
        // add up the same in either direction.
        m_Window.m_ArrowTrans.rotation = Quaternion.Euler(0, 0, Mathf.RoundToInt(m_Rotation));

    }


}
