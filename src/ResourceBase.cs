using ObleRex.Shooter.Managers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Destructible resource with a health bar that loses health when a bullet or a player/bot tank
/// touches it, and explodes and gives experience when health reaches zero.
/// </summary>
public class ResourceBase : MonoBehaviour
{
    private const string strBullet = "Bullet";
    private const string strPlayer = "Player";
    private const string strPlayerBot = "Bot";

    // Явдяются префабами, в качестве объектов пула
    public PoolGameObjects poolExplosion;
    public PoolGameObjects poolTrack;

    // Полоска жизни
    public Slider sliderHealth;

    // Количество XPонов
    public int experiencePoints;

    // Родитель для UI, куда мы будем переносить слайдер
    public Transform paretnUIForSlider; 

    // Максимальный уровень жизни
    public float maxHealth = 100f;

    // Текущий уровень жизни
    private float m_health = 100f;

    // Урон при прикосновении к этому объекту
    public float damageBody = 10f;

    // Доступ к жизни персонажа
    public float Health
    {
        get
        {
            return m_health;
        }
        // Values above maxHealth are clamped down; values below zero are not clamped, so the
        // slider simply shows its minimum.
        set
        {
            m_health = value;
            // The clamp comes before the equality check, so any heal past full hides the bar
            // again.
            if (m_health > maxHealth)
            {
                m_health = maxHealth;
            }

            // Спрятать слайдер, если уровень жизни полный
            if (m_health == maxHealth)
            {
                sliderHealth.gameObject.SetActive(false);
            }
            else
            {
                // Активировать слйайдер, если уровень жизни меньше полного уровня
                sliderHealth.gameObject.SetActive(true);
            }


            // Определяем минимум, максимум и текущий уровень жизни на слайдере
            sliderHealth.minValue = 0f;
            // maxValue is set again on every write, so changing maxHealth at runtime is picked up
            // on the next damage or heal.
            sliderHealth.maxValue = maxHealth;
            sliderHealth.value = m_health;
        }
    }

    /// <summary>
    /// The slider is moved under the UI parent once, so it no longer follows this object's
    /// transform and is destroyed separately in OnDestroy.
    /// </summary>
    private void Start()
    {
        // Переносим слайдер, в иерархию UI
        sliderHealth.transform.SetParent(paretnUIForSlider);
    }

    /// <summary>
    /// Every time the object is enabled, for example when it is reused, it starts at full health,
    /// which also hides the bar.
    /// </summary>
    private void OnEnable()
    {
        // Задаем значения всего уровня жизни и слайдера жизни
        Health = maxHealth;
    }

    //  Корректируем z координату
    private Vector3 TranslateZPosition(Vector3 prefabPosition, Vector3 newPosition)
    {
        // Keeps the pooled prefab's own z so the explosion stays on its drawing layer and only
        // takes x and y from this object.
        return new Vector3(newPosition.x, newPosition.y,
            prefabPosition.z
            );
    }

    // Используем пул объектов
    private void Explosion()
    {
        // Takes an object from the pool; it is positioned before SetActive so it never shows for a
        // frame at an old position.
        GameObject newGo = poolExplosion.GetObject(null);
        // Задаем нужную позицию
        newGo.transform.position = TranslateZPosition(newGo.transform.position,
            transform.position
            );
        // Активировать её
        newGo.SetActive(true);
    }


    private void OnDisable()
    {
        // The slider may already be destroyed during scene teardown, so it is checked before use.
        if (sliderHealth)
        {
            sliderHealth.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        if (sliderHealth)
        {
            // Уничтожить слайдер, при уничтожении этого объекта
            Destroy(sliderHealth.gameObject);
        }
    }




    // МЕНЯЕМ ЖИЗНЬ, пока к ЭТОМУ объекту прикасается персонаж
    public void OnCollisionStay2D(Collision2D collision2D)
    {
        User_OnCollisionStay2D(collision2D.collider);
    }

    /// <summary>
    /// Runs every physics step of contact, so damage scales with contact time: 10 damage per step
    /// at 50 steps per second is 500 health per second.
    /// </summary>
    public void User_OnCollisionStay2D(Collider2D collider)
    {
        // Already run down and waiting for Destroy at the frame's end: it pays only once.
        if (Health <= 0f)
            return;
        // Если прикоснулся ПЕРСОНАЖЕМ, стоим изменяем жизнь
        if (collider.CompareTag(strPlayer) || collider.CompareTag(strPlayerBot))
        {
            var player = collider.GetComponent<Player> ();
            // The toucher must carry a Player component, since the tag check alone decides that it
            // is used here.
            Health -= player.damageBody + player.addDamageBody;
            if (Health <= 0)
            {
                // Destroy only takes effect at the end of the frame, so Explosion can still read
                // this object's position after it.
                player.GotExperiencePoints(false);
                Destroy(gameObject);
                Explosion();
            }
        }
    }

    // МЕНЯЕМ ЖИЗНЬ если попали ПУЛЕЙ в ЭТОТ объект
    public void OnCollisionEnter2D(Collision2D collision2D)
    {
        User_OnCollisionEnter2D(collision2D.collider);
    }
    /// <summary>
    /// Handles the first moment of contact: bullets deal their damage once, and tanks deal one
    /// extra hit on top of the later per-step damage.
    /// </summary>
    public void User_OnCollisionEnter2D(Collider2D collider)
    {
        // Already run down and waiting for Destroy at the frame's end: it pays only once.
        if (Health <= 0f)
            return;
        if (collider.CompareTag(strBullet))
        {
            var bullet = collider.GetComponent<Bullet>();
            Health -= bullet.damage;
            if(Health <= 0f)
            {
                // Experience goes to the tank that fired the bullet, not to the bullet.
                bullet.owner.GotExperiencePoints(false);
                Explosion();
                Destroy(gameObject);
            }
        }
        else // Если прикоснулся ПЕРСОНАЖЕМ, только один раз нюансь жизнь
        if (collider.CompareTag(strPlayer) || collider.CompareTag(strPlayerBot))
        {
            var player = collider.GetComponent<Player>();
            Health -= player.damageBody + player.addDamageBody;
            if (Health <= 0)
            {
                player.GotExperiencePoints(false);
                Destroy(gameObject);
                Explosion();
            }
        }
    }

}
