using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Turns the tank toward a touched screen point or the second joystick, firing while it aims,
/// while the movement axes push the Rigidbody2D.
/// </summary>
[RequireComponent(typeof(Player))]
[RequireComponent(typeof(Rigidbody2D))]
public class UserInputController : MonoBehaviour
{
    // Назначение осям
    const string s_horizontal = "Horizontal";
    const string s_vertical = "Vertical";


    // Добавка к повороту
    public float lookAtDelta = 90f;

    // Управление вторым джойстиком
    public bool isTwoJoystick;

    public Joystick joystick;       // Виртуальный джаойстик


    public Vector2 position;        // Нажатие кнопка
    public float speedAngle = 1f;   // К какому углу буду стремиться
    public float speed = 1f;        // Вперед или нет

    private Camera m_camera;

    private Rigidbody2D m_Rigidbody2D;
    
    // Значения для осей, задаются нашим пользователем
    private float horizontal;
    private float vertical;

    private Player player;

    private Vector3 angles;
    private float z;

    private bool isTouchDownState;

    private void Awake()
    {
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        player = GetComponent<Player>();

        m_camera = Camera.main;
    }

    private void Start()
    {
        
    }



    private void Update()
    {
        // Keeps turning toward the last touch angle until release, at speedAngle degrees per
        // second.
        if (isTouchDownState)
        {
            /*
             * Рассчитываем сколько нужно крутиться
             */
            // Смотреть в этом направлении
            angles = transform.eulerAngles;
            angles.z = Mathf.MoveTowardsAngle(angles.z, z, Time.deltaTime * speedAngle);
            transform.eulerAngles = angles;
            player.Shot();
        }




        if (isTwoJoystick)
        {
            // Если джаойстик сдвинули
            if (joystick.isMovingJoystick)
            {
                // Определяем куда нам смотреть
                // Задаем точку 1, где будет первое положение объекта в Мировых координатах
                Vector3 from = transform.position;


                // Дальше нам нужна точка, куда нам нужно смотреть
                // Определяем луч движения
                Ray ray = new Ray(transform.position, transform.up);

                // Теперь задаем точку, куда мы должны будем встать
                Vector3 end = ray.GetPoint(1);

                // Задаем координаты из  Джаойстика
                end.x += joystick.delta.x;
                end.y += joystick.delta.y;

                // Определяем угол, куда смотреть
                float angle = Mathf.Atan2(end.y - from.y, end.x - from.x);
                
                // Угол перевели в градусы, плюс добавка, чтобы начальное положение
                // спрайта в Х орду(вправо) это было нулем
                z = angle * Mathf.Rad2Deg + lookAtDelta;


                


                // Смотреть в этом направлении
                angles = transform.eulerAngles;
                angles.z = Mathf.MoveTowardsAngle(angles.z, z, Time.deltaTime * speedAngle);
                transform.eulerAngles = angles;
                player.Shot();
            }
        }


    }


    // Ваводим положение
    public void OnTouchDown(BaseEventData baseEventData)
    {
        // With two joysticks, aim comes from the joystick, so touches are ignored.
        if (isTwoJoystick)
        { 
            return;
        }




        // Определяем куда нам смотреть
        // Задаем точку 1, где будет первое положение объекта в Мировых координатах
        Vector3 from = transform.position;

        // Определяем на какое расстояние нам нужно перемести камеру
        Vector3 cameraPosition = m_camera.transform.position;
        Vector2 pointerPosition = ((PointerEventData)baseEventData).position;
        // The depth passed to ScreenToWorldPoint is the camera-to-tank y difference, so the setup
        // assumes the camera is placed along y.
        Vector3 end = m_camera.ScreenToWorldPoint(new Vector3(pointerPosition.x, pointerPosition.y, cameraPosition.y - from.y));


        // Определяем угол, куда смотреть
        float angle = Mathf.Atan2(end.y - from.y, end.x - from.x);

        // Угол перевели в градусы, плюс добавка, чтобы начальное положение
        // спрайта в Х орду(вправо) это было нулем
        z = angle * Mathf.Rad2Deg + lookAtDelta;

        // Устанавливаем статус
        isTouchDownState = true;
    }


    // Если не нажитие не совершаем, то не показываем на телефоне
    public void OnTouchUp(BaseEventData baseEventData)
    {
        if (isTwoJoystick)
        {
            return;
        }
        isTouchDownState = false;
    }


    
    /// <summary>
    /// Force is added in FixedUpdate so the push does not depend on the frame rate; only drag
    /// limits the speed.
    /// </summary>
    private void FixedUpdate()
    {
        horizontal = CrossPlatformInputManager.GetAxis(s_horizontal);
        vertical   = CrossPlatformInputManager.GetAxis(s_vertical);

        m_Rigidbody2D.AddForce(new Vector2(horizontal * speed, vertical * speed));
    }
}
