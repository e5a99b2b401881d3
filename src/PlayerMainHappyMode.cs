/*
 * Lets the local player aim by touch. Pressing or dragging sets m_Direction to the unit vector
 * from this player's shot start position to the pointer, in this rect's local space. Pressing also
 * sets m_Shotable until release. GetShotDirection returns that aim, counts the shot and resets the
 * cooldown to the minimum instead of a random one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerMainHappyMode : PlayerHappyMode, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    #region property

    public bool m_Shotable
    {
        get;
        private set;
    }

    internal int m_ShotCount;

    #endregion

    #region function
    private Vector2 m_Direction;

    public override Vector2 GetShotDirection()
    {
        m_ShotCount++;
        m_ShotCD = AppConst.ShotCDMin;
        return m_Direction;
    }

    #endregion

    #region unity event
    public void OnPointerDown(PointerEventData eventData)
    {
        // After the game finishes, a press neither aims nor enables shooting. Dragging still
        // updates the direction.
        if (m_Window.m_GameFinish)
        {
            return;
        }
        Vector2 mousePos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out mousePos);
        m_Direction = (mousePos - m_Window.m_ShotStartPos[m_PlayerIndex]).normalized;
        m_Shotable = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_Shotable = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 mousePos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out mousePos);
        m_Direction = (mousePos - m_Window.m_ShotStartPos[m_PlayerIndex]).normalized;
    }

    #endregion

}
