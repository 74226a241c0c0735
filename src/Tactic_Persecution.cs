using UnityEngine;

public class Tactic_Persecution : MonoBehaviour
{
    // Максимальная дистанци до цели на протяжении наблюдения
    public float maxDistance = 30f;

    /*
     * Случайное время для преследования
     */
    public float minTime = 10f;
    public float maxTime = 60f;

    public float speed = 1f;   // Скорость подлета к игроку
    public float lastTime;     // ТЕКУЩЙ ВРЕМЯ

    private Player m_Player; // Инфа об игрокке
    private AIBot m_AIBot;    // Что нужн боту делать

    private float checkTime;  // Время проверки дистанции
    private Rigidbody2D m_Rigidbody2D; // Чтобы двигать элемент


    private void Awake()
    {
        m_Player = GetComponent<Player>();
        m_AIBot = GetComponent<AIBot>();
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Picks the chase duration once, between minTime and the inspector maxTime; the field is
    /// overwritten, so a re-enable keeps that same value.
    /// </summary>
    private void Start()
    {
        // Случайное время для преследования
        maxTime = Random.Range(minTime, maxTime);
    }

    /// <summary>
    /// Chases targetFinding until the time runs out, the target is lost, or it goes past
    /// maxDistance for a check.
    /// </summary>
    private void Update()
    {
        // Считаем текущее время
        lastTime += Time.deltaTime;


        // ВЫКЛЮЧАЕМ эту тактику
        // Если время это тактики закончилось или бот не наблюдает игрока
        if (lastTime >= maxTime || m_AIBot.targetFinding == null)
        {
            // Сбрасываем все настройки тактики
            lastTime = 0f;

            // ВЫКЛЮЧАЕМ эту тактику
            this.enabled = false;
            // The return is needed because the code below reads targetFinding, which may be null.
            return;
        }


        // ПОВОРАЧИВАЕМСЯ
        // Определяем в какую сторону нужно крутиться, чтобы подлететь к персонажу
        Vector3 target = m_AIBot.targetFinding.position - transform.position;
        float angle = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);





        // Двигаем тушку за персонажем
        Vector2 currentPosition = new Vector2(transform.position.x, transform.position.y);
        Vector2 newPosition = new Vector2(m_AIBot.targetFinding.position.x, m_AIBot.targetFinding.position.y);
        // The bot only moves toward a target within its own sight radius; it still turns toward
        // and fires at targets beyond it.
        if (Vector2.Distance(currentPosition, newPosition) <= m_Player.radiuseWhichSee)
        {
            // The Lerp step is a fraction of the remaining gap, so the bot slows as it closes in
            // and never quite reaches the target.
            currentPosition = Vector2.Lerp(currentPosition, newPosition, speed * Time.deltaTime);
            m_Rigidbody2D.position = currentPosition;
        }


        // Проверяем дистанцию до Цели
        checkTime += Time.deltaTime;
        if (checkTime >= 1f)
        {
            // Сбрасываем управление над объектом и выключаем его
            checkTime = 0f;
            // Checked only once a second to limit the cost of the visibility test.
            if (!m_AIBot.StayOnDistanceView(m_AIBot.targetFinding, maxDistance))
            {
                // Сбрасываем все настройки тактики
                this.enabled = false;
                lastTime = 0;
                checkTime = 0;
            }
        }


        // Делаем АНИМАЦИЮ стрельбы
        m_Player.Shot();
    }
}
