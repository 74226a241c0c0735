using UnityEngine;

public class Tactic_Rotate : MonoBehaviour
{
	/// ВИД ДВИЖЕНИЯ

	/// Вращаемся относительно объекта
	public float minTime = 1f;
	public float maxTime = 10f;
	private float lastTime;

	public float speedRoration = 1f;

	// Через случайное время задаем случайное направление движения
	// Другим словом кручение
	public float minTimeDirection = 1f;
	public float maxTimeDirection = 10f;
	private float lastTime_ChangeDirection;
	private float maxTime_ChangeDirection;

	private Player m_Player;  // Про игрока
	private AIBot  m_AIBot;    // Что нужно делать
	private float checkTime;   // Время проверки дистанции

	private bool isPersecution; // Если вглядом потерялась цель.
	private Tactic_Persecution m_tactic_Persecution; // Чтобы проверить преследует ли нас бот.

	private void Awake()
	{
		m_Player = GetComponent<Player>();
		m_AIBot = GetComponent<AIBot>();
		m_tactic_Persecution = GetComponent<Tactic_Persecution>();
	}

	/// <summary>
	/// Each duration is picked once in Start, within its min and max.
	/// </summary>
	private void Start()
	{
		// Рассчитываем рандомное время кручения
		maxTime = Random.Range(minTime, maxTime);
		maxTime_ChangeDirection = Random.Range(minTimeDirection, maxTimeDirection);
	}


	/// <summary>
	/// Circles the target while firing; if the target leaves the view, it hands over to
	/// Tactic_Persecution and waits for that tactic to end.
	/// </summary>
	private void Update()
	{
		// Меняем направление, если прошло случайное время
		lastTime_ChangeDirection += Time.deltaTime;
		// The direction timer is only reset and re-rolled here; speedRoration itself is never
		// changed by it.
		if(lastTime_ChangeDirection >= maxTime_ChangeDirection)
		{
			lastTime_ChangeDirection = 0;
			maxTime_ChangeDirection = Random.Range(minTimeDirection, maxTimeDirection);
		}



		// While the chase runs, this tactic stays enabled and only waits; when the chase ends, the
		// target is cleared and this tactic turns off.
		if(isPersecution)
		{
			// Если тактика преследования не была включена,
			if (!m_tactic_Persecution.enabled)
			{
				// Сбрасываем все настройки тактики.
				lastTime = 0f;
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
				// The early return skips circling in the frame the chase starts, so the two never
				// move the bot in the same frame.
				if (!m_AIBot.StayOnDistanceView(m_AIBot.targetFinding) && !isPersecution)
				{
					// Включаем преследование цели
					isPersecution = true;
					m_tactic_Persecution.enabled = true;
					return;
				}
			}

			// ВРАЩАЕМСЯ ВОКРУГ Цели
			// Rotation the player/object around point.
			transform.RotateAround(m_AIBot.targetFinding.position, Vector3.forward, Time.deltaTime * speedRoration);

			// Смотрим только на игрока
			Vector3 target = m_AIBot.targetFinding.position - transform.position;
			float angle = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);


			// АНИМАЦИЯ стрельбы открытым объектом
			m_Player.Shot();
		}
	}
}
