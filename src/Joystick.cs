using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A virtual stick: while it is dragged, isMovingJoystick is true and delta holds the drag from
/// where the pointer went down, in screen pixels.
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public bool isMovingJoystick;
    public Vector2 delta;

    private Vector2 m_start;

    public void OnPointerDown(PointerEventData eventData)
    {
        m_start = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        delta = eventData.position - m_start;
        isMovingJoystick = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        delta = Vector2.zero;
        isMovingJoystick = false;
    }
}
