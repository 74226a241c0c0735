using System.Collections.Generic;
using UnityEngine;
// Робот, если не видит игрока, то
// ищет случайную точку в определенном районе.
public class Tactic_FindTarget : MonoBehaviour
{
    public float speed = 1f;

    // Доп. по времени, чтобы два раза определеить дистанцию.
    public float lastTime;

    // Для поиска игрока спомощью дистанции до него
    private List<GameObject> listGos = new List<GameObject>();

    private AIBot aiBot;

    private Vector3 wayPosition; // Куда идеи

    /// <summary>
    /// Requires an AIBot on the same object; aiBot.field is used in Start.
    /// </summary>
    private void Awake()
    {
        aiBot = GetComponent<AIBot>();
    }

    private void Start()
    {
        // Получаем случайную точку
        wayPosition = aiBot.field.GetRandomPoint();

        // Определяем в какую сторону смотреть
        Vector3 target = wayPosition - transform.position;
        float angle = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
        // Subtracting 90 turns an x-axis heading into sprite-up; a target straight to the right
        // (angle 0) gives a rotation of -90.
        transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
    }


    /// <summary>
    /// Wanders between random field points until some target comes into view, then hands the target
    /// to the AIBot and turns itself off.
    /// </summary>
    private void Update()
    {
        // Движемся по карте
        transform.position = Vector3.MoveTowards(transform.position, wayPosition, Time.deltaTime * speed);

        // Ищем персонажа за 1 сек, чтобы не тратить кп.
        lastTime += Time.deltaTime;
        // lastTime is never reset, so after the first second the arrival and search checks run
        // every frame.
        if (lastTime >= 1f)
        {
            // Если уже пришли к конечной точке, определяем следующую точку
            if (Vector3.Distance(transform.position, wayPosition) <= 1f)
            {
                // Достаем следующую точку и определеяем направление куда смотреть
                wayPosition = aiBot.field.GetRandomPoint();

                // Определяем в какую сторону смотреть
                Vector3 target = wayPosition - transform.position;
                float angle = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
            }


            // Пока спомошью дистанции фиксируем
            aiBot.FillListWhichSee(listGos, true, true, true);

            // Определяем ближайшего
            GameObject nearest = aiBot.GetNearest(listGos);

            // Если присутствует ближайший, цель найдена
            if (nearest != null)
            {
                // Disabling only stops this tactic; which tactic comes next is decided outside
                // this class.
                aiBot.targetFinding = nearest.transform;

                // Заканчиваем этот тактику
                this.enabled = false;
            }
        }
    }
}
