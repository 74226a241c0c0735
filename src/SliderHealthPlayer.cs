using UnityEngine;

/// <summary>
/// Keeps a screen-space UI element, such as a health bar, over a world target, with a fixed pixel
/// offset in delta.
/// </summary>
public class SliderHealthPlayer : MonoBehaviour
{
    // Цель за которой идем
    public Transform targetTransform; 
    public Vector3 delta;

    // Наш UI
    private RectTransform m_RectTransform;

    // Кнема для работ UI в мировом пространстве
    private Camera m_Camera;

    private void Awake()
    {
        m_Camera = Camera.main;
        m_RectTransform = GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        // Positioning on enable stops the bar showing for one frame at its old place.
        Move();
    }

    private void Update()
    {
        Move();
    }



    // Привязка бару отображения жизни к игроку
    public void Move()
    {
        if (targetTransform)
        {
            // Переводим координаты игрока в координаты экрана
            Vector3 start = m_Camera.WorldToScreenPoint(targetTransform.position);

            // delta is added in screen pixels, so the gap stays the same at any camera zoom.
            start += delta;

            // Обновляем координаты UI
            m_RectTransform.position = start;
        }
    }
}
