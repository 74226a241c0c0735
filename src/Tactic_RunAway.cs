using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flees from the nearest seen tank while health is low, still facing and firing at targetFinding.
/// </summary>
public class Tactic_RunAway : MonoBehaviour
{
    ///
    /// ВИД ДВИЖЕНИЯ, чтобы через 10 сек,
    /// 
    public float maxTime = 10f; // Когда бег закончится
    public float lastTime; // Текущяя анимация закончиться

    ///
    /// КАК ДВИГАТЬСЯ ОТ ЦЕЛИ
    /// Чтобы анимация тупо двигаеться,
    /// 
    public float speed = 1f;             // Скорость убегания, но пручательный
    public float distanceRun = 10f;      // До какой точке мы побежим
    public Vector3 currentPosition;      // Где мы стоим
    private List<GameObject> whichPlayersSee = new List<GameObject>(); // Кого мы видим

    private AIBot  m_aiBot;              // Что нужно боту
    private Player m_player;             // Инфа о Боту
    private bool   iSeeSomePlayer;       // Видим ли мы кого-то

    /// <summary>
    /// ДЛя того чтобы, быстро реагировать на бега
    /// Только уже если  выбрали точку
    /// </summary>
    private float lastTimeRunning; // Для определения новой точки бега
    private Vector3 wayPosition;   // Куда бежать нужно
    private bool isFindingPoint;   // Известна ли точка, к которой мы стремимя


    // Когда регистрируется компонент этого объекта
    private void Awake()
    {
        m_player = GetComponent<Player>();
        m_aiBot = GetComponent<AIBot>();
    }

    /// <summary>
    /// The escape point is only set if a tank is seen; otherwise the bot stays still until the next
    /// one-second check.
    /// </summary>
    private void Start()
    {
        // Определяем список игроков которых мы видим
        if (m_aiBot.ISeeSomePlayer())
        {
            m_aiBot.FillListWhichSee(whichPlayersSee, true, false, true);
            if(whichPlayersSee.Count > 0)
            {
                wayPosition = GetPosition(whichPlayersSee);
                isFindingPoint = true;
            }
        }
    }



    // Каждый кадр
    private void Update()
    {

        /// ОГРАНИЧЕНИЕ ТАКТИКИ
        /// Если целей нет, ВЫРУБАЕМ эту ТАКТИКУ
        if (m_aiBot.targetFinding == null)
        {
            this.enabled = false;
            return;
        }

        // Считаем текущее время
        lastTime += Time.deltaTime;

        // Каждые секунду определяем остались ли у нас проблемы с жизнью
        if (lastTime >= 1)
        {
            // Сбрасываем таймер
            lastTime = 0;

            // Если проблемы с жизнью не было, ВЫРУБАЕМ эту ТАКТИКУ
            if (!m_player.LowHealth())
            {
                this.enabled = false;
                return;
            }
        }


        /// КАК БЕЖАТЬ
        // Определяем в каком направлении нам бежать

        // Второй таймер вдруг мы увидели какого-то нового игрока
        lastTimeRunning += Time.deltaTime;
        // The escape point is recomputed only once a second, so new tanks change the path with up
        // to a second of delay.
        if (lastTimeRunning >= 1) // Каждую секунду проверяем нет ли новых игроков
        {
            // Сбрасываем таймер
            lastTimeRunning = 0;

            // Проверяем нет ли игроков встреченных 
            if (m_aiBot.ISeeSomePlayer())
            {
                // Определяем игроковМЫ ВИДИМ И ИГРОКОВ и БОТОВ, чтобы убегать от различных представителей
                m_aiBot.FillListWhichSee(whichPlayersSee, true, false, true);

                // Если видим игроков, определяем точку куда нам из убегания
                if (whichPlayersSee.Count > 0)
                {
                    wayPosition = GetPosition(whichPlayersSee);
                    isFindingPoint = true;
                }
            }

            // Если проблемы с жизнью не было
            if (!m_player.LowHealth())
            {
                this.enabled = false;
                return;
            }
        }

        if (isFindingPoint)
        {
            // The Lerp slows the bot as it nears the point, so it never fully arrives.
            transform.position = Vector3.Lerp(transform.position, wayPosition, Time.deltaTime * speed);
        }


        /// СМОТРИМ
        /// Определяем в какую сторону смотреть
        /// Даже чтобы, убегать нам бы следовало все-таки смотреть по игроку?
        /// 
        Vector3 target = m_aiBot.targetFinding.position - transform.position;
        float angle    = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
        
        m_player.Shot();
    }

    // Определяем куда бежать, задаем координ до точек
    private Vector3 GetPosition(List<GameObject> whichPlayersSee)
    {
        // The zero vector is returned with isFindingPoint still set to true, so an empty list
        // would send the bot toward the origin.
        if(whichPlayersSee.Count == 0)
        {
            print("Список пуст");
            return Vector3.zero;
        }

        // Определяем ближайшую цель
        GameObject go = m_aiBot.GetNearest(whichPlayersSee);
        if(go == null)
        {
            print("Нет игрока поблизости");
            return Vector3.zero;
        }


        // Определяем, где находимся мы
        Vector3 start = transform.position;

        // А где находится ближайшая цель
        Vector3 end = go.transform.position;

        // Определяем в какую сторону нам идти
        Ray ray = new Ray(end, start - end);


        // Определяем точку в данном направлении
        Vector3 newPosition = ray.GetPoint(distanceRun);
        // Fixes z at -1, so the point's depth does not depend on the threat's own z.
        newPosition.z = -1f;

        return newPosition;
    }
}
