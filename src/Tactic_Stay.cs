using UnityEngine;

/// <summary>
/// Stands still, facing and firing at the target for a random time; if the target leaves the view
/// it hands over to the chase tactic, just as Tactic_Rotate does.
/// </summary>
public class Tactic_Stay : MonoBehaviour
{
    /*
     * Случайное время для стояния на одном месте
     */
    public float minTime = 1f;
    public float maxTime = 10f;
    public float lastTime; // ТЕКУЩЙ ВРЕМЯ

    private Player m_Player;  // Про игрока
    private AIBot m_AIBot;    // Что нужно делать
    private float checkTime;   // Время проверки дистанции


    // Cледить за целью или нет?
    private bool isPersecution; // Если вглядом потерялась цель.
    private Tactic_Persecution m_tactic_Persecution; // Чтобы проверить преследует ли нас бот.

    private void Awake()
    {
        m_Player = GetComponent<Player>();
        m_AIBot = GetComponent<AIBot>();
        m_tactic_Persecution = GetComponent<Tactic_Persecution>();
    }

    /// <summary>
    /// The random duration overwrites maxTime, so a later enable reuses the first value.
    /// </summary>
    private void Start()
    {
        // Случайное время для стояния
        maxTime = Random.Range(minTime, maxTime);
    }

    private void Update()
    {

		if(isPersecution)
		{
			// Если тактика преследования не была включена,
			if (!m_tactic_Persecution.enabled)
			{
				// Сбрасываем все настройки тактики.
				m_AIBot.targetFinding = null;

				// ВЫКЛЮЧАЕМ эту тактику
				this.enabled = false;
				isPersecution = false;
			}
		}
		else
		{

			// Считаем текущее время
			lastTime += Time.deltaTime;

			// ВЫКЛЮЧАЕМ эту тактику
			// Если время это тактики закончилось или бот не наблюдает игрока
			if (lastTime >= maxTime || m_AIBot.targetFinding == null)
			{
				// Сбрасываем все настройки тактики
				lastTime = 0f;
				m_AIBot.targetFinding = null;

				// ВЫКЛЮЧАЕМ эту тактику
				this.enabled = false;
				isPersecution = false;
				return;
			}


			// Если цель как-то пропадает
			checkTime += Time.deltaTime;
			if (checkTime >= 1f)
			{
				// Сбрасываем управление над объектом и выключаем его
				checkTime = 0f;
				// A failed check hands control to the chase; the early return skips aiming at a
				// target that may be gone.
				if(!m_AIBot.StayOnDistanceView(m_AIBot.targetFinding) && !isPersecution)
				{
					// Включаем преследование цели
					isPersecution = true;
					m_tactic_Persecution.enabled = true;
					return;
				}
			}


			// Смотрим только на игрока
			Vector3 target = m_AIBot.targetFinding.position - transform.position;
			float angle = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);


			// АНИМАЦИЯ стрельбы открытым объектом
			m_Player.Shot();
		}
	}
}
